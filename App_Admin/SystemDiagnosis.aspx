<%@ Page Language="C#" AutoEventWireup="true" Inherits="SystemDiagnosis" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>System Diagnosis</title>
    <script type="text/javascript" src="../Scripts/iERP.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
        <ajax:ToolkitScriptManager ID="ToolkitScriptManager1" runat="server" />
        <asp:HiddenField ID="hdnRecordKeyId" runat="server" />
        <asp:HiddenField ID="hdnRecordIds" runat="server" />
        <asp:HiddenField ID="hdnUserId" runat="server" />
        <asp:HiddenField ID="hdnBusinessUnitId" runat="server" />
        <asp:HiddenField ID="hdnBranchId" runat="server" />
        <asp:HiddenField ID="hdnServerServiceStatus" runat="server" />
        <div id="divMainBody" runat="server" class="MainBody">
            <asp:UpdatePanel ID="upnlTimer1" runat="server">
                <ContentTemplate><asp:Timer ID="Timer1" runat="server" Interval="10000" OnTick="Timer1_Tick" /></ContentTemplate>
            </asp:UpdatePanel>
            <asp:UpdatePanel ID="uplChildBody" runat="server">
                <ContentTemplate>
                    <div id="divChildBody" runat="server">
                        <table class="PageHeader">
                            <tr>
                                <td><asp:Label ID="lblCaption" runat="server" Text="System Diagnosis" CssClass="Caption" /></td>
                                <td class="Right">
                                    <asp:ImageButton ID="imgbtnStartStop" runat="server" ImageUrl="~/Images/Stop.png" AlternateText="Start/Stop" ToolTip="Stop Diagnosis" OnClick="imgbtnStartStop_Click" />
                                    <asp:ImageButton ID="imgBtnReset" runat="server" ImageUrl="~/Images/Reset.png" AlternateText="Reset" ToolTip="Reset" OnClick="imgBtnReset_Click" />
                                    Server Service <asp:ImageButton ID="imgBtnStartStopServerService" runat="server" ImageUrl="~/Images/Restart.png" AlternateText="Restart Server Service" ToolTip="Restart Server Service" OnClick="imgBtnStartStopServerService_Click" />
                                    Local Service <asp:DropDownList ID="cmbBusinessUnitId" runat="server" />
                                    <asp:ImageButton ID="imgBtnStartStopLocalService" runat="server" ImageUrl="~/Images/Restart.png" AlternateText="Restart Local Service" ToolTip="Restart Local Service" OnClick="imgBtnStartStopLocalService_Click" />
                                </td>
                            </tr>
                        </table>
                        <ajax:TabContainer ID="tabInstrument" runat="server"><ajax:TabPanel ID="tabInstrumentList" runat="server" HeaderText="Instruments">
                                <ContentTemplate>
                                    <asp:GridView ID="GVEquipmentDiagnosis" runat="server" AutoGenerateColumns="false" AllowSorting="true" CssClass="Grid"
                                        OnSorting="SortRecords" OnRowDataBound="ItemDataBound">
                                        <Columns>
                                            <asp:TemplateField HeaderText="Sr."><ItemTemplate><%# Container.DataItemIndex + 1 %></ItemTemplate></asp:TemplateField>
                                            <asp:BoundField DataField="EquipmentMasterId" HeaderText="Id" SortExpression="EquipmentMasterId" />
                                            <asp:BoundField DataField="EquipmentName" HeaderText="Instrument" SortExpression="EquipmentName" />
                                            <asp:BoundField DataField="EquipmentStatus" HeaderText="Status" SortExpression="EquipmentStatus" />
                                            <asp:BoundField DataField="EquipmentType" HeaderText="Type" SortExpression="EquipmentType" />
                                            <asp:BoundField DataField="EquipmentTypeGroup" HeaderText="Group" SortExpression="EquipmentTypeGroup" />
                                            <asp:BoundField DataField="BranchName" HeaderText="Department" SortExpression="BranchName" />
                                            <asp:BoundField DataField="LastValueTime" HeaderText="Last Value" SortExpression="LastValueTime" />
                                            <asp:BoundField DataField="CommunicationFailure" HeaderText="Communication Failure" SortExpression="CommunicationFailure" />
                                        </Columns>
                                    </asp:GridView>
                                </ContentTemplate>
                            </ajax:TabPanel><ajax:TabPanel ID="TabPanel1" runat="server" HeaderText="Services">
                                <ContentTemplate>
                                    <asp:GridView ID="GVServiceStatus" runat="server" AutoGenerateColumns="false" CssClass="Grid" OnRowDataBound="GVServiceStatus_ItemDataBound">
                                        <Columns>
                                            <asp:TemplateField HeaderText="Sr."><ItemTemplate><%# Container.DataItemIndex + 1 %></ItemTemplate></asp:TemplateField>
                                            <asp:BoundField DataField="ServiceName" HeaderText="Service" />
                                            <asp:BoundField DataField="ServiceStatus" HeaderText="Status" />
                                            <asp:BoundField DataField="BusinessUnitName" HeaderText="Comm. Group" />
                                            <asp:BoundField DataField="StatusOn" HeaderText="Status On" />
                                        </Columns>
                                    </asp:GridView>
                                </ContentTemplate>
                            </ajax:TabPanel></ajax:TabContainer>
                    </div>
                </ContentTemplate>
            </asp:UpdatePanel>
        </div>
    </form>
</body>
</html>
