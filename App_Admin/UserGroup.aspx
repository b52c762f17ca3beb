<%@ Page Language="C#" AutoEventWireup="true" Inherits="UserGroup" %>
<%@ Register Src="~/UserControl/iERPToolBar.ascx" TagPrefix="uc" TagName="iERPToolBar" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>User Group</title>
    <script type="text/javascript" src="../Scripts/iERP.js"></script>
    <script type="text/javascript">
        // Ticks or clears every right the grid lets the user change.
        function checkAllRights(all) {
            var boxes = $id('GVProjectAccess').getElementsByTagName('input');
            for (var i = 0; i < boxes.length; i++)
                if (boxes[i].type == 'checkbox' && !boxes[i].disabled) boxes[i].checked = all.checked;
        }
    </script>
</head>
<body>
    <form id="Form1" runat="server" enctype="multipart/form-data">
        <ajax:ToolkitScriptManager ID="ToolkitScriptManager1" runat="server" />
        <uc:iERPToolBar ID="iERPToolBar1" runat="server" />
        <asp:HiddenField ID="hdnRecordKeyId" runat="server" Value="0" />
        <asp:HiddenField ID="hdnRecordIds" runat="server" />
        <asp:HiddenField ID="hdnUserId" runat="server" />
        <asp:HiddenField ID="hdnBusinessUnitId" runat="server" />
        <asp:HiddenField ID="hdnBranchId" runat="server" />
        <asp:HiddenField ID="hdnMenuShowRight" runat="server" />
        <asp:HiddenField ID="hdnMenuAddRight" runat="server" />
        <asp:HiddenField ID="hdnMenuEditRight" runat="server" />
        <asp:HiddenField ID="hdnMenuDeleteRight" runat="server" />
        <asp:HiddenField ID="hdnMenuShowPrint" runat="server" />
        <div id="divMainBody" runat="server" class="MainBody">
            <div id="divChildBody" runat="server">
                <asp:HiddenField ID="hdnDepartmentId" runat="server" />
                <asp:HiddenField ID="hdnAccessibleDepartmentId" runat="server" />
                <table>
                    <tr><td class="Caption">Group Name</td><td><asp:TextBox ID="txtGroupName" runat="server" MaxLength="100" CssClass="TextBox" /></td></tr>
                    <tr><td class="Caption">Description</td><td><asp:TextBox ID="txtDescription" runat="server" MaxLength="500" TextMode="MultiLine" CssClass="TextBox" /></td></tr>
                    <tr><td class="Caption">Rights</td><td><asp:CheckBox ID="chkAll" runat="server" Text="All" onclick="checkAllRights(this);" /></td></tr>
                </table>
                <asp:Panel ID="pnlContainer" runat="server" ScrollBars="Auto">
                    <asp:GridView ID="GVProjectAccess" runat="server" AutoGenerateColumns="false" CssClass="Grid"
                        OnSorting="GVProjectAccessSortRecords" OnRowDataBound="GVProjectAccessDataBound">
                        <Columns>
                            <asp:BoundField DataField="MenuName" HeaderText="Menu" />
                            <asp:TemplateField HeaderText="Show"><ItemTemplate> <asp:CheckBox ID="chkFormRead" runat="server" /></ItemTemplate></asp:TemplateField>
                            <asp:TemplateField HeaderText="Add"><ItemTemplate> <asp:CheckBox ID="chkFormWrite" runat="server" /></ItemTemplate></asp:TemplateField>
                            <asp:TemplateField HeaderText="Edit"><ItemTemplate> <asp:CheckBox ID="chkFormEdit" runat="server" /></ItemTemplate></asp:TemplateField>
                            <asp:TemplateField HeaderText="Delete"><ItemTemplate> <asp:CheckBox ID="chkFormDelete" runat="server" /></ItemTemplate></asp:TemplateField>
                            <asp:TemplateField HeaderText="Print"><ItemTemplate> <asp:CheckBox ID="chkFormPrint" runat="server" /></ItemTemplate></asp:TemplateField>
                            <asp:BoundField DataField="MenuCode" ItemStyle-CssClass="hiddencol" HeaderStyle-CssClass="hiddencol" />
                            <asp:TemplateField ItemStyle-CssClass="hiddencol" HeaderStyle-CssClass="hiddencol"><ItemTemplate> <asp:Label ID="lblMenuType" runat="server" Text='<%# Eval("MenuType") %>' /></ItemTemplate></asp:TemplateField>
                            <asp:BoundField DataField="ProjectAccessId" ItemStyle-CssClass="hiddencol" HeaderStyle-CssClass="hiddencol" />
                        </Columns>
                    </asp:GridView>
                </asp:Panel>
            </div>
        </div>
    </form>
</body>
</html>
