<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_LogOut" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Log Out</title>
</head>
<body>
</body>
</html>
