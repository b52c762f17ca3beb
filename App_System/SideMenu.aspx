<%@ Page Language="C#" AutoEventWireup="true" Inherits="SideMenu" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Menu</title>
</head>
<body class="TitleBody">
    <form id="Form1" runat="server">
        <asp:Label ID="lblMenu" runat="server" CssClass="TitleText" />
    </form>
</body>
</html>
