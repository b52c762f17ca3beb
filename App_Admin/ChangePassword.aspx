<%@ Page Language="C#" AutoEventWireup="true" Inherits="ChangePassword" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Change Password</title>
    <script type="text/javascript">
        // The new password must be given twice alike.
        function validate() {
            var n = document.getElementById('txtNewPassword').value, c = document.getElementById('txtConfPassword').value;
            if (document.getElementById('txtOldPassword').value == '' || n == '') { alert('PLEASE ENTER THE OLD AND THE NEW PASSWORD !'); return false; }
            if (n != c) { alert('NEW AND CONFIRM PASSWORD DO NOT MATCH !'); return false; }
            return true;
        }
    </script>
</head>
<body>
    <form id="Form1" runat="server">
        <asp:HiddenField ID="hdnRecordKeyId" runat="server" />
        <asp:HiddenField ID="hdnUserPassword" runat="server" />
        <asp:HiddenField ID="hdnNewUserPassword" runat="server" />
        <div class="LoginBox">
            <h2>Change Password</h2>
            <table>
                <tr><td class="Caption">User Name</td><td><asp:Label ID="lblUserName" runat="server" /></td></tr>
                <tr><td class="Caption">Login Name</td><td><asp:Label ID="lblLoginName" runat="server" /></td></tr>
                <tr><td class="Caption">Old Password</td><td><asp:TextBox ID="txtOldPassword" runat="server" TextMode="Password" CssClass="TextBox" /></td></tr>
                <tr><td class="Caption">New Password</td><td><asp:TextBox ID="txtNewPassword" runat="server" TextMode="Password" CssClass="TextBox" /></td></tr>
                <tr><td class="Caption">Confirm Password</td><td><asp:TextBox ID="txtConfPassword" runat="server" TextMode="Password" CssClass="TextBox" /></td></tr>
                <tr><td></td><td>
                    <asp:Button ID="BtnSubmit" runat="server" Text="Submit" OnClick="BtnSubmit_Click" />
                    <asp:Button ID="btnReset" runat="server" Text="Reset" OnClick="btnReset_Click" CausesValidation="false" />
                </td></tr>
            </table>
        </div>
    </form>
</body>
</html>
