<%@ Page Language="C#" AutoEventWireup="true" Inherits="DataArchive" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Data Archive</title>
    <script type="text/javascript" src="../Scripts/iERP.js"></script>
    <script type="text/javascript">
        // A department and a date, then the user's word that the data up to it moves.
        function Validate() {
            if ($id('cmbBranchId').selectedIndex < 1 || $id('txtDate').value == '') { alert('PLEASE SELECT THE DEPARTMENT AND THE DATE !'); return false; }
            return confirm('Move the logged data up to ' + $id('txtDate').value + ' into the archive?');
        }
    </script>
</head>
<body>
    <form id="Form1" runat="server">
        <ajax:ToolkitScriptManager ID="ToolkitScriptManager1" runat="server" />
        <asp:HiddenField ID="hdnUserId" runat="server" />
        <asp:HiddenField ID="hdnBusinessUnitId" runat="server" />
        <asp:HiddenField ID="hdnBranchId" runat="server" />
        <div id="divMainBody" class="MainBody">
            <table class="PageHeader ToolBar"><tr><td class="Caption" style="color:#fff">Data Archive</td></tr></table>
            <table>
                <tr><td class="Caption">Department</td><td><asp:DropDownList ID="cmbBranchId" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBranchId_SelectedIndexChanged" /></td></tr>
                <tr><td class="Caption">Archive Up To</td><td><asp:TextBox ID="txtDate" runat="server" CssClass="TextBox" /></td></tr>
                <tr><td></td><td><asp:Button ID="btnArchive" runat="server" Text="Archive" OnClick="btnArchive_Click" /></td></tr>
            </table>
        </div>
    </form>
</body>
</html>
