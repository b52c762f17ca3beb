<%@ Page Language="C#" AutoEventWireup="true" Inherits="BackUpDataBase" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Backup and Download</title>
</head>
<body>
    <form id="Form1" runat="server">
        <asp:HiddenField ID="hdnBackupPath" runat="server" />
        <div class="MainBody">
            <table class="PageHeader ToolBar"><tr><td class="Caption" style="color:#fff">Backup and Download</td></tr></table>
            <p><asp:Label ID="lblMsg" runat="server" CssClass="Caption" /></p>
            <p><asp:Label ID="lblMsg1" runat="server" /></p>
            <asp:Button ID="btnDownDB" runat="server" Text="Download" OnClick="btnDownDB_Click" />
        </div>
    </form>
</body>
</html>
