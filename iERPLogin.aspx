<%@ Page Language="C#" AutoEventWireup="true" Inherits="iERPLogin" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>iERP - Login</title>
    <script type="text/javascript">
        // Passes the screen size to the server (SWidth, SHeight).
        function screenSize() {
            document.getElementById('SWidth').value = screen.width;
            document.getElementById('SHeight').value = screen.height;
        }
        // Login button: the server checks the fields and answers with its message.
        function validate() {
            screenSize();
            return true;
        }
        // Typing in the login fields hides the last error message.
        function visibility() {
            var e = document.getElementById('ErrorMsg');
            if (e) e.style.display = 'none';
            return true;
        }
    </script>
</head>
<body class="LoginBody">
    <form id="form1" runat="server" onsubmit="screenSize();">
        <asp:HiddenField ID="SWidth" runat="server" Value="1024" />
        <asp:HiddenField ID="SHeight" runat="server" Value="768" />
        <div class="LoginBox">
            <h1>iERP</h1>
            <h2>Laboratory Instrument Monitoring</h2>
            <table>
                <tr>
                    <td class="Caption">Login Name</td>
                    <td><asp:TextBox ID="txtUserName" runat="server" MaxLength="50" CssClass="TextBox" /></td>
                </tr>
                <tr>
                    <td class="Caption">Password</td>
                    <td><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" MaxLength="50" CssClass="TextBox" /></td>
                </tr>
                <tr>
                    <td></td>
                    <td><asp:ImageButton ID="ImgBtnLogin" runat="server" ImageUrl="~/Images/Login.svg" AlternateText="Login" OnClick="ImgBtnLogin_Click" /></td>
                </tr>
            </table>
            <div id="ErrorMsg" runat="server" visible="false" class="ErrorMsg">
                <asp:Label ID="lblError" runat="server" />
            </div>
        </div>
    </form>
</body>
</html>
