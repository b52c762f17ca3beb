<%@ Page Language="C#" AutoEventWireup="true" Inherits="CompanyInformation" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Company Information</title>
</head>
<body>
    <form id="form1" runat="server">
        <h2><%: Session["CompanyName"] %></h2>
        <p>Laboratory instrument monitoring.</p>
    </form>
</body>
</html>
