<%@ Page Language="C#" AutoEventWireup="true" Inherits="ThrowError" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <%-- Raises an error on purpose when the header is bound, to try the error page. --%>
    <title><%# int.Parse("ThrowError") %></title>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
