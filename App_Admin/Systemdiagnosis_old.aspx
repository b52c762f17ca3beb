<%@ Page Language="C#" AutoEventWireup="true" Inherits="SystemDiagnosis_Old" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>System Diagnosis</title>
    <link href="../App_Themes/Blue/Style.css" type="text/css" rel="stylesheet" />
    <script type="text/javascript" src="../Scripts/iERP.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
        <ajax:ToolkitScriptManager ID="ToolkitScriptManager1" runat="server" />
        <div class="MainBody">
            <asp:UpdatePanel ID="UpdatePanel1" runat="server">
                <ContentTemplate>
                    <asp:Timer ID="Timer1" runat="server" Interval="10000" OnTick="Timer1_Tick" />
                    <table class="PageHeader">
                        <tr>
                            <td><asp:ImageButton ID="btncommunication" runat="server" ImageUrl="~/Images/offline.png" /> <asp:Label ID="lblcommunication" runat="server" CssClass="Caption" /></td>
                            <td class="Right">
                                <asp:Button ID="btnStartStop" runat="server" Text="Stop Diagnosis" OnClick="btnStartStop_Click" />
                                <asp:Button ID="BtnReset" runat="server" Text="Reset" OnClick="BtnReset_Click" />
                            </td>
                        </tr>
                    </table>
                    <asp:Panel ID="pnlContainer" runat="server">
                        <asp:GridView ID="GVSYSTEMDIAGNOSIS" runat="server" AutoGenerateColumns="false" AllowSorting="true" CssClass="Grid"
                            OnSorting="SortRecords" OnRowDataBound="ItemDataBound">
                            <Columns>
                                <asp:TemplateField HeaderText="Sr."><ItemTemplate><%# Container.DataItemIndex + 1 %></ItemTemplate></asp:TemplateField>
                                <asp:BoundField DataField="DeviceMasterId" HeaderText="Id" SortExpression="DeviceMasterId" />
                                <asp:BoundField DataField="DeviceName" HeaderText="Device" SortExpression="DeviceName" />
                                <asp:BoundField DataField="DeviceStatus" HeaderText="Status" SortExpression="DeviceStatus" />
                                <asp:BoundField DataField="DeviceType" HeaderText="Type" SortExpression="DeviceType" />
                            </Columns>
                        </asp:GridView>
                    </asp:Panel>
                    <asp:Panel ID="Panel1" runat="server">
                        <asp:GridView ID="GVServiceStatus" runat="server" AutoGenerateColumns="false" CssClass="Grid">
                            <Columns>
                                <asp:BoundField DataField="ServiceName" HeaderText="Service" />
                                <asp:BoundField DataField="ServiceStatus" HeaderText="Status" />
                                <asp:BoundField DataField="StatusOn" HeaderText="Status On" />
                            </Columns>
                        </asp:GridView>
                    </asp:Panel>
                </ContentTemplate>
            </asp:UpdatePanel>
        </div>
    </form>
</body>
</html>
