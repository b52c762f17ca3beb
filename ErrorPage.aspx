<%@ Page Language="C#" AutoEventWireup="true" Inherits="ErrorPage" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Error</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="lblError" runat="server" />
        <br />
        <asp:DataGrid ID="dgLastError" runat="server" CssClass="Grid" />
        <br />
        Server details <asp:Button ID="btnShowHide" runat="server" Text="show" OnClick="btnShowHide_Click" />
        <asp:Panel ID="pnlErrorInfo" runat="server" Visible="false">
            <asp:DataGrid ID="dgServerVariables" runat="server" CssClass="Grid" />
        </asp:Panel>
    </form>
</body>
</html>
