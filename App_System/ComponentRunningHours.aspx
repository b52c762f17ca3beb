<%@ Page Language="C#" AutoEventWireup="true" Inherits="ComponentRunningHours" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Component Running Hours</title>
    <script type="text/javascript" src="../Scripts/iERP.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
        <ajax:ToolkitScriptManager ID="ToolkitScriptManager1" runat="server" />
        <asp:HiddenField ID="hdnUserId" runat="server" />
        <asp:HiddenField ID="hdnBusinessUnitId" runat="server" />
        <asp:HiddenField ID="hdnBranchId" runat="server" />
        <asp:HiddenField ID="hdnEquipmenttypeGroup" runat="server" />
        <asp:HiddenField ID="hdnVersion" runat="server" Value="0" />
        <div id="divMainBody" class="MainBody">
            <table class="PageHeader">
                <tr>
                    <td><asp:Label ID="lblCaption" runat="server" Text="Component Running Hours" CssClass="Caption" /></td>
                    <td class="Right">Instrument <asp:DropDownList ID="cmbInstrument" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbInstrument_SelectedIndexChanged" /></td>
                </tr>
            </table>
            <asp:Panel ID="pnlData" runat="server">
                <asp:UpdatePanel ID="uplChildBody" runat="server">
                    <ContentTemplate>
                        <asp:Timer ID="tmrTemp" runat="server" Interval="10000" OnTick="tmrTemp_Tick" />
                        <asp:DataList ID="DLCRH" runat="server" RepeatDirection="Horizontal" RepeatColumns="6" OnItemDataBound="DLCRH_ItemDataBound">
                            <ItemTemplate>
                                <table class="real-time-item">
                                    <tr><td class="real-time-heading"><asp:CheckBox ID="chkId" runat="server" AutoPostBack="true" OnCheckedChanged="chkId_SelectedIndexChanged" /> <asp:Label ID="lblName" runat="server" Text='<%# Eval("ComponentName") %>' /></td></tr>
                                    <tr><td id="td" runat="server"><asp:Label ID="lblValue" runat="server" Text='<%# Eval("ComponentStatus") %>' /></td></tr>
                                    <tr><td><asp:Label ID="lblRunHours" runat="server" Text='<%# Eval("RunHours") %>' /> Hrs</td></tr>
                                </table>
                            </ItemTemplate>
                        </asp:DataList>
                        <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" />
                    </ContentTemplate>
                </asp:UpdatePanel>
            </asp:Panel>
            <asp:UpdatePanel ID="upnlWriteEvent" runat="server">
                <ContentTemplate>
                    <asp:Panel ID="pnlWriteEvent" runat="server">
                        <asp:Timer ID="Timer1" runat="server" Interval="10000" OnTick="Timer1_Tick" />
                        <div class="Caption">Requests</div>
                        <asp:GridView ID="GVEquipmentWriteStatus" runat="server" AutoGenerateColumns="false" CssClass="Grid" OnRowDataBound="ItemDataBoundWriteStatus">
                            <Columns>
                                <asp:TemplateField>
                                    <ItemTemplate> <asp:CheckBox ID="chkId" runat="server" /></ItemTemplate>
                                </asp:TemplateField>
                                <asp:BoundField DataField="EquipmentMasterWriteId" HeaderText="Id" />
                                <asp:BoundField DataField="EquipmentMasterId" HeaderText="Instrument Id" />
                                <asp:BoundField DataField="EquipmentName" HeaderText="Instrument" />
                                <asp:BoundField DataField="RequestedOn" HeaderText="Requested On" />
                                <asp:BoundField DataField="SettingParameterLabel" HeaderText="Label" />
                                <asp:BoundField DataField="SettingParameterType" HeaderText="Request" />
                                <asp:BoundField DataField="SettingParameterValue" HeaderText="Value" />
                                <asp:BoundField DataField="StatusText" HeaderText="Status" />
                            </Columns>
                        </asp:GridView>
                        <asp:Button ID="BtnCancel" runat="server" Text="Cancel" OnClick="BtnCancel_Click" />
                    </asp:Panel>
                </ContentTemplate>
            </asp:UpdatePanel>
        </div>
    </form>
</body>
</html>
