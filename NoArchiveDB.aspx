<%@ Page Language="C#" AutoEventWireup="true" Inherits="NoArchiveDB" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Archive Database</title>
    <script type="text/javascript" src="Scripts/iERP.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
        <ajax:ToolkitScriptManager ID="ToolkitScriptManager1" runat="server" />
        <div id="divMainBody" runat="server" class="MainBody">
            <asp:UpdatePanel ID="uplChildBody" runat="server">
                <ContentTemplate>
                    <div id="divChildBody" runat="server">
                        <asp:Label ID="lblCaption" runat="server" CssClass="Caption" Text="The archive database cannot be reached. Please contact the administrator." />
                    </div>
                </ContentTemplate>
            </asp:UpdatePanel>
        </div>
    </form>
</body>
</html>
