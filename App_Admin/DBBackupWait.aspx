<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_Administrator_DBBackupWait" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Database Backup</title>
    <meta http-equiv="refresh" content="1;url=BackUpDataBase.aspx" />
</head>
<body>
    <form id="Form1" runat="server">
        <div class="MainBody"><h3>Database backup in progress, please wait...</h3></div>
    </form>
</body>
</html>
