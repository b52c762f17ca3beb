<%@ Page Language="C#" AutoEventWireup="true" Inherits="SetFrame" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>iERP</title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
