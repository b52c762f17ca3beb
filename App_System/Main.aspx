<%@ Page Language="C#" AutoEventWireup="true" Inherits="Main" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>iERP</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
