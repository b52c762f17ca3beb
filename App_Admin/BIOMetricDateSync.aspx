<%@ Page Language="C#" AutoEventWireup="true" Inherits="BIOMetricDateSync" %>
<%@ Register Src="~/UserControl/iERPSaveBar.ascx" TagPrefix="uc" TagName="iERPSaveBar" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Biometric Date Sync</title>
    <script type="text/javascript" src="../Scripts/iERP.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
        <ajax:ToolkitScriptManager ID="ToolkitScriptManager1" runat="server" />
        <div id="divHeader" runat="server"><uc:iERPSaveBar ID="iERPSaveBar1" runat="server" /></div>
        <asp:HiddenField ID="hdnUserName" runat="server" />
        <asp:HiddenField ID="hdnUserId" runat="server" />
        <asp:HiddenField ID="hdnBusinessUnitId" runat="server" />
        <asp:HiddenField ID="hdnBranchId" runat="server" />
        <asp:HiddenField ID="hdnCurrentStatus" runat="server" Value="0" />
        <asp:HiddenField ID="hdnLoginComments" runat="server" />
        <asp:HiddenField ID="hdnRecordKeyId" runat="server" Value="0" />
        <asp:HiddenField ID="hdnRecordKeys" runat="server" />
        <asp:HiddenField ID="hdnRecordRows" runat="server" Value="0" />
        <asp:HiddenField ID="hdnRecordIds" runat="server" />
        <asp:HiddenField ID="hdnSearchName" runat="server" />
        <asp:HiddenField ID="hdnSearchDelete" runat="server" />
        <asp:HiddenField ID="hdnSearchKey" runat="server" />
        <asp:HiddenField ID="hdnSearchQuery" runat="server" />
        <asp:HiddenField ID="hdnSearchPara" runat="server" />
        <asp:HiddenField ID="hdnSearchComboValue" runat="server" Value="0" />
        <asp:HiddenField ID="hdnSearchGridPageNo" runat="server" Value="0" />
        <asp:HiddenField ID="hdnSearchTextValue" runat="server" />
        <asp:HiddenField ID="hdnSearchcmbSearchValue" runat="server" />
        <asp:HiddenField ID="hdnSearchcmbValue" runat="server" />
        <asp:HiddenField ID="hdnSearchdllValue" runat="server" />
        <asp:HiddenField ID="hdnSearchValue" runat="server" />
        <div id="divMainBody" class="MainBody">
            <div id="divChildBody" runat="server" class="Search">
                <asp:DropDownList ID="cmbSearch" runat="server" />
                <asp:TextBox ID="txtSearch" runat="server" />
                Rows <asp:TextBox ID="txtGridPageSize" runat="server" Width="30" MaxLength="3" />
                Records <asp:Label ID="lblRecCount" runat="server" Text="0" />
                <asp:Panel ID="PanelSearchEntry" runat="server" ScrollBars="Auto">
                    <asp:GridView ID="GVSearch" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowSorting="true" CssClass="Grid"
                        OnPageIndexChanging="SearchChangePage" OnSorting="SearchSortRecords" OnRowDataBound="SearchRowDataBound">
                        <Columns>
                            <asp:TemplateField ItemStyle-Width="3%">
                                <ItemTemplate> <asp:CheckBox ID="chkRecordId" runat="server" /></ItemTemplate>
                            </asp:TemplateField>
                        </Columns>
                    </asp:GridView>
                </asp:Panel>
                <asp:Button ID="btnDblclickRow" runat="server" OnClick="btnDblclickRow_Click" style="display:none" />
            </div>
            <div id="divEdit" runat="server">
                <table>
                    <tr><td class="Caption">Follow Up</td><td><asp:TextBox ID="txtFollowUpDetails" runat="server" TextMode="MultiLine" CssClass="TextBox" /></td></tr>
                    <tr><td></td><td><asp:ImageButton ID="ibtSave" runat="server" ImageUrl="~/ToolBarIcon/CALVIVIOButtonSave.png" AlternateText="Save" ToolTip="Save" OnClick="ibtSave_Click" />
                        <asp:Button ID="ibtCancel" runat="server" Text="Cancel" OnClick="ibtCancel_Click" /></td></tr>
                </table>
            </div>
            <asp:UpdatePanel ID="upnlWriteStatus" runat="server">
                <ContentTemplate>
                    <asp:Timer ID="Timer1" runat="server" Interval="5000" Enabled="false" OnTick="Timer1_Tick" />
                    <div class="Caption">Requests</div>
                    <asp:GridView ID="GVEquipmentWriteStatus" runat="server" AutoGenerateColumns="false" CssClass="Grid" OnRowDataBound="ItemDataBoundWriteStatus">
                        <Columns>
                            <asp:TemplateField ItemStyle-Width="3%"><ItemTemplate> <asp:CheckBox ID="chkRecordId" runat="server" /></ItemTemplate></asp:TemplateField>
                            <asp:BoundField DataField="EquipmentMasterWriteId" HeaderText="Id" ItemStyle-CssClass="hiddencol" HeaderStyle-CssClass="hiddencol" />
                            <asp:BoundField DataField="EquipmentMasterId" HeaderText="Instrument Id" ItemStyle-CssClass="hiddencol" HeaderStyle-CssClass="hiddencol" />
                            <asp:BoundField DataField="EquipmentName" HeaderText="Instrument" />
                            <asp:BoundField DataField="RequestedOn" HeaderText="Requested On" DataFormatString="{0:dd-MMM-yyyy HH:mm}" />
                            <asp:BoundField DataField="SettingParameterLabel" HeaderText="Request" />
                            <asp:BoundField DataField="SettingParameterValue" HeaderText="Value" />
                            <asp:BoundField DataField="ProcessedOn" HeaderText="Processed On" DataFormatString="{0:dd-MMM-yyyy HH:mm}" />
                            <asp:BoundField DataField="StatusText" HeaderText="Status" />
                        </Columns>
                    </asp:GridView>
                    <asp:Button ID="BtnCancel" runat="server" Text="Cancel Request" OnClick="BtnCancel_Click" />
                </ContentTemplate>
            </asp:UpdatePanel>
        </div>
    </form>
</body>
</html>
