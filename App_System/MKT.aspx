<%@ Page Language="C#" AutoEventWireup="true" Inherits="MKT" %>
<%@ Register Src="~/UserControl/iERPUtilityBar.ascx" TagPrefix="uc" TagName="iERPUtilityBar" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>MKT</title>
    <script type="text/javascript" src="../Scripts/iERP.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
        <ajax:ToolkitScriptManager ID="ToolkitScriptManager1" runat="server" />
        <uc:iERPUtilityBar ID="iERPUtilityBar1" runat="server" />
        <asp:HiddenField ID="hdnUserId" runat="server" />
        <asp:HiddenField ID="hdnBusinessUnitId" runat="server" />
        <asp:HiddenField ID="hdnBranchId" runat="server" />
        <asp:HiddenField ID="hdnRecordKeys" runat="server" />
        <asp:Button ID="btnUnload" runat="server" OnClick="btnUnload_Click" style="display:none" />
        <div class="MainBody">
            <table>
                <tr><td class="Caption">Instrument</td><td><asp:DropDownList ID="cmbInstrument" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbInstrument_SelectedIndexChanged" /></td></tr>
                <tr><td class="Caption">From</td><td><asp:TextBox ID="txtFromDate" runat="server" Width="90" />
                    <ajax:CalendarExtender ID="calFrom" runat="server" TargetControlID="txtFromDate" Format="dd-MMM-yyyy" />
                    To <asp:TextBox ID="txtToDate" runat="server" Width="90" />
                    <ajax:CalendarExtender ID="calTo" runat="server" TargetControlID="txtToDate" Format="dd-MMM-yyyy" /></td></tr>
                <tr><td class="Caption">Report</td><td><asp:DropDownList ID="cmbAction" runat="server">
                    <asp:ListItem Value="0">MKT</asp:ListItem><asp:ListItem Value="1">Moving MKT</asp:ListItem></asp:DropDownList></td></tr>
            </table>
            <asp:Panel ID="PanelSearchEntry" runat="server" ScrollBars="Auto">
                <asp:GridView ID="GVDeviceParameter" runat="server" AutoGenerateColumns="false" CssClass="Grid" OnRowDataBound="ItemDataBound">
                    <Columns>
                        <asp:TemplateField><ItemTemplate><asp:CheckBox ID="chkRecordId" runat="server" AutoPostBack="true" OnCheckedChanged="chkRecordId_SelectedIndexChanged" /></ItemTemplate></asp:TemplateField>
                        <asp:BoundField DataField="EquipmentMasterParameterNo" HeaderText="No." />
                        <asp:TemplateField HeaderText="Channel"><ItemTemplate><asp:Label ID="lblParameterName" runat="server" Text='<%# Eval("ParameterName") %>' /></ItemTemplate></asp:TemplateField>
                        <asp:BoundField DataField="ParameterRealValue" HeaderText="Value" />
                        <asp:TemplateField HeaderText="Unit"><ItemTemplate> <asp:Label ID="lblUnit" runat="server" Text='<%# Eval("ParameterUnit") %>' /></ItemTemplate></asp:TemplateField>
                        <asp:BoundField DataField="ParameterLowerLimit" HeaderText="Low" />
                        <asp:BoundField DataField="ParameterUpperLimit" HeaderText="High" />
                        <asp:BoundField DataField="ParameterName" ItemStyle-CssClass="hiddencol" HeaderStyle-CssClass="hiddencol" />
                        <asp:BoundField DataField="ParameterAxis" ItemStyle-CssClass="hiddencol" HeaderStyle-CssClass="hiddencol" />
                        <asp:BoundField DataField="ParameterType" ItemStyle-CssClass="hiddencol" HeaderStyle-CssClass="hiddencol" />
                    </Columns>
                </asp:GridView>
            </asp:Panel>
        </div>
    </form>
</body>
</html>
