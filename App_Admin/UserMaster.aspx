<%@ Page Language="C#" AutoEventWireup="true" Inherits="UserMaster" %>
<%@ Register Src="~/UserControl/iERPToolBar.ascx" TagPrefix="uc" TagName="iERPToolBar" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>User</title>
    <script type="text/javascript" src="../Scripts/iERP.js"></script>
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
        <asp:HiddenField ID="hdnUserType" runat="server" />
        <div id="divMainBody" runat="server" class="MainBody">
            <div id="divChildBody" runat="server">
                <asp:HiddenField ID="hdnAccessibleBranchId" runat="server" />
                <asp:HiddenField ID="hdnUserPassword" runat="server" />
                <asp:HiddenField ID="hdnLoginName" runat="server" />
                <asp:HiddenField ID="hdntxtLoginName" runat="server" />
                <asp:HiddenField ID="hdnUserLevel" runat="server" />
                <asp:HiddenField ID="hdnLocalUserLevel" runat="server" />
                <asp:HiddenField ID="hdnLocalUserType" runat="server" />
                <asp:HiddenField ID="hdnstatus" runat="server" />
                <asp:HiddenField ID="hdnBlockStatus" runat="server" />
                <asp:HiddenField ID="hdnAccountIds" runat="server" />
                <table>
                    <tr><td class="Caption">User Name</td><td><asp:TextBox ID="txtUserName" runat="server" MaxLength="100" CssClass="TextBox" /></td></tr>
                    <tr><td class="Caption">Login Name</td><td><asp:TextBox ID="txtLoginName" runat="server" MaxLength="100" CssClass="TextBox" /></td></tr>
                    <tr><td class="Caption">Password</td><td><asp:TextBox ID="txtUserPassword" runat="server" MaxLength="50" TextMode="Password" CssClass="TextBox" /></td></tr>
                    <tr><td class="Caption">Comm. Group</td><td><asp:DropDownList ID="cmbBusinessUnitId" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBusinessUnitId_SelectedIndexChanged" />
                        <asp:ImageButton ID="ImageBtnBusinessUnit" runat="server" ImageUrl="~/ToolBarIcon/CALVIVIOButtonRefresh.png" Height="16" ToolTip="Refresh" OnClick="ImageBtnBusinessUnit_Click" /></td></tr>
                    <tr><td class="Caption">Department</td><td><asp:DropDownList ID="cmbBranchId" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranchId_SelectedIndexChanged" />
                        <asp:ImageButton ID="ImageBtnBranch" runat="server" ImageUrl="~/ToolBarIcon/CALVIVIOButtonRefresh.png" Height="16" ToolTip="Refresh" OnClick="ImageBtnBranch_Click" /></td></tr>
                </table>
                <asp:Panel ID="pnlDepartment" runat="server">
                    <table>
                        <tr><td class="Caption">Accessible Departments</td><td><asp:ListBox ID="lstAccessibleBranchId" runat="server" SelectionMode="Multiple" Rows="5" CssClass="TextBox" />
                            <asp:ImageButton ID="ImageLstBranchUnit" runat="server" ImageUrl="~/ToolBarIcon/CALVIVIOButtonRefresh.png" Height="16" ToolTip="Departments of the other Comm. Groups" OnClick="ImageLstBranch_Click" /></td></tr>
                    </table>
                </asp:Panel>
                <table>
                    <tr><td class="Caption">User Group</td><td><asp:DropDownList ID="cmbUserGroupId" runat="server" /></td></tr>
                    <tr><td class="Caption">Password Validity (days)</td><td><asp:TextBox ID="txtPwdFrequency" runat="server" MaxLength="4" Width="50" /></td></tr>
                    <tr><td class="Caption">Status</td><td>
                        <asp:RadioButton ID="rdBtnActive" runat="server" GroupName="UserStatus" Text="Active" Checked="true" />
                        <asp:RadioButton ID="rdBtnDeActive" runat="server" GroupName="UserStatus" Text="Inactive" />
                        <asp:RadioButton ID="rdBtnBlocked" runat="server" GroupName="UserStatus" Text="Blocked" /></td></tr>
                </table>
            </div>
        </div>
    </form>
</body>
</html>
