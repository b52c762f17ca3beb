<%@ Page Language="C#" AutoEventWireup="true" Inherits="InstrumentStatus" %>
<%@ Register Src="~/UserControl/iERPSaveBar.ascx" TagPrefix="uc" TagName="iERPSaveBar" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Instrument Status</title>
    <script type="text/javascript" src="../Scripts/iERP.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
        <ajax:ToolkitScriptManager ID="ToolkitScriptManager1" runat="server" />
        <uc:iERPSaveBar ID="iERPSaveBar1" runat="server" />
        <asp:HiddenField ID="hdnUserName" runat="server" />
        <asp:HiddenField ID="hdnUserId" runat="server" />
        <asp:HiddenField ID="hdnBusinessUnitId" runat="server" />
        <asp:HiddenField ID="hdnBranchId" runat="server" />
        <asp:HiddenField ID="hdnCurrentStatus" runat="server" Value="0" />
        <asp:HiddenField ID="hdnActionStatus" runat="server" />
        <asp:HiddenField ID="hdnLoginComments" runat="server" />
        <asp:HiddenField ID="hdnRecordKeyId" runat="server" Value="0" />
        <asp:HiddenField ID="hdnRecordIds" runat="server" />
        <asp:HiddenField ID="hdnRecordKeys" runat="server" />
        <asp:HiddenField ID="hdnRecordRows" runat="server" Value="0" />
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
            <table>
                <tr><td class="Caption">Instruments</td><td>
                    <asp:RadioButtonList ID="rblStatus" runat="server" RepeatDirection="Horizontal" AutoPostBack="true" OnSelectedIndexChanged="rblStatus_SelectedIndexChanged">
                        <asp:ListItem Value="0" Text="Active" Selected="True" /><asp:ListItem Value="2" Text="Not Active" />
                    </asp:RadioButtonList></td></tr>
                <tr><td class="Caption">Change To</td><td>
                    <asp:RadioButtonList ID="rblAction" runat="server" RepeatDirection="Horizontal">
                        <asp:ListItem Value="2" Text="Not Active" />
                    </asp:RadioButtonList></td></tr>
            </table>
            <div class="Search">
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
            <div id="divEdit" runat="server"></div>
        </div>
        <div id="divStatusLogin" style="display:none">
            <asp:HiddenField ID="hdnValidateLoginName" runat="server" />
            <asp:HiddenField ID="hdnLoginPassword" runat="server" />
            <asp:TextBox ID="txtLoginName" runat="server" />
            <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" />
            <asp:TextBox ID="txtComments" runat="server" TextMode="MultiLine" />
            <div id="ErrorMsg" runat="server" visible="false" class="ErrorMsg"><asp:Label ID="lblError" runat="server" /></div>
            <asp:Button ID="btnLogin" runat="server" Text="Login" OnClick="btnLogin_Click" />
        </div>
    </form>
</body>
</html>
