<%@ Page Language="C#" AutoEventWireup="true" Inherits="InformationPage" %>
<!DOCTYPE html>
<html>
<head>
    <title>Help</title>
    <link href="App_Themes/Blue/Style.css" type="text/css" rel="stylesheet" />
</head>
<body class="HelpBody">
    <form id="form1" runat="server">
        <asp:Literal ID="ltrInformation" runat="server" />
    </form>
</body>
</html>
