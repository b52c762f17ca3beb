<%@ Page Language="C#" AutoEventWireup="true" Inherits="ToolbarEmpty" %>
<!DOCTYPE html>
<html>
<head>
    <title>iERP</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Literal ID="litImage" runat="server" />
    </form>
</body>
</html>
