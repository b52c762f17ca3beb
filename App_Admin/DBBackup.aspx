<%@ Page Language="C#" AutoEventWireup="true" Inherits="DBBackup" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Database Backup</title>
</head>
<body>
    <form id="Form1" runat="server">
        <div class="MainBody">
            <table class="PageHeader ToolBar"><tr><td class="Caption" style="color:#fff">Database Backup</td></tr></table>
            <p>The database is backed up into the backup folder of the Application Setup.</p>
            <asp:Button ID="BtnSubmit" runat="server" Text="Start Backup" OnClick="BtnSubmit_Click" />
        </div>
    </form>
</body>
</html>
