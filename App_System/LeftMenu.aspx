<%@ Page Language="C#" AutoEventWireup="true" Inherits="LeftMenu" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Menu</title>
    <script type="text/javascript" src="../Scripts/iERP.js"></script>
</head>
<body class="MenuBody">
    <form id="frmleft" runat="server">
        <ajax:ToolkitScriptManager ID="ScriptManager1" runat="server" EnablePageMethods="true" />
        <asp:HiddenField ID="hdnMenuName" runat="server" />
        <asp:HiddenField ID="hdnModuleName" runat="server" />
        <asp:HiddenField ID="hdnSearch" runat="server" />
        <asp:HiddenField ID="hdnTreeNo" runat="server" Value="1" />
        <asp:HiddenField ID="hdnNodeNo" runat="server" Value="-1" />
        <asp:HiddenField ID="hdnRunningNo" runat="server" Value="0" />
        <asp:Button ID="btnSetMenu" runat="server" OnClick="btnSetMenu_Click" style="display:none" />
        <asp:UpdatePanel ID="UpdatePanel4" runat="server">
            <ContentTemplate><asp:Timer ID="Timer1" runat="server" Interval="300000" OnTick="Timer1_Tick" /></ContentTemplate>
        </asp:UpdatePanel>
        <table id="tbltree" runat="server" class="MenuTable">
            <tr>
                <td class="MenuHeader"><img id="Img0" runat="server" src="../Images/Menu.png" alt="" /> <asp:Label ID="lblMenu" runat="server" /></td>
            </tr>
            <tr>
                <td>
                    <asp:TextBox ID="txtSearch" runat="server" CssClass="MenuSearch" />
                    <asp:ImageButton ID="imgbtnSearch" runat="server" ImageUrl="~/Images/Search.png" AlternateText="Search" OnClick="imgbtnSearch_Click" />
                </td>
            </tr>
        </table>
        <div id="divLeftMenu" runat="server">
            <div id="tb0" runat="server"></div>
            <table id="tbltreesub" runat="server"><tr><td>
                <div id="Div1" runat="server">
                <div id="tb1" runat="server" class="ModuleTab"></div>
                <asp:TreeView ID="trvtb1" runat="server" CssClass="Tree" NodeStyle-CssClass="TreeNode" SelectedNodeStyle-CssClass="TreeNodeSelected" />
                <div id="tb2" runat="server" class="ModuleTab"></div>
                <asp:TreeView ID="trvtb2" runat="server" CssClass="Tree" NodeStyle-CssClass="TreeNode" SelectedNodeStyle-CssClass="TreeNodeSelected" />
                <div id="tb3" runat="server" class="ModuleTab"></div>
                <asp:TreeView ID="trvtb3" runat="server" CssClass="Tree" NodeStyle-CssClass="TreeNode" SelectedNodeStyle-CssClass="TreeNodeSelected" />
                <div id="tb4" runat="server" class="ModuleTab"></div>
                <asp:TreeView ID="trvtb4" runat="server" CssClass="Tree" NodeStyle-CssClass="TreeNode" SelectedNodeStyle-CssClass="TreeNodeSelected" />
                <div id="tb5" runat="server" class="ModuleTab"></div>
                <asp:TreeView ID="trvtb5" runat="server" CssClass="Tree" NodeStyle-CssClass="TreeNode" SelectedNodeStyle-CssClass="TreeNodeSelected" />
                <div id="tb6" runat="server" class="ModuleTab"></div>
                <asp:TreeView ID="trvtb6" runat="server" CssClass="Tree" NodeStyle-CssClass="TreeNode" SelectedNodeStyle-CssClass="TreeNodeSelected" />
                <div id="tb7" runat="server" class="ModuleTab"></div>
                <asp:TreeView ID="trvtb7" runat="server" CssClass="Tree" NodeStyle-CssClass="TreeNode" SelectedNodeStyle-CssClass="TreeNodeSelected" />
                <div id="tb8" runat="server" class="ModuleTab"></div>
                <asp:TreeView ID="trvtb8" runat="server" CssClass="Tree" NodeStyle-CssClass="TreeNode" SelectedNodeStyle-CssClass="TreeNodeSelected" />
                <div id="tb9" runat="server" class="ModuleTab"></div>
                <asp:TreeView ID="trvtb9" runat="server" CssClass="Tree" NodeStyle-CssClass="TreeNode" SelectedNodeStyle-CssClass="TreeNodeSelected" />
                <div id="tb10" runat="server" class="ModuleTab"></div>
                <asp:TreeView ID="trvtb10" runat="server" CssClass="Tree" NodeStyle-CssClass="TreeNode" SelectedNodeStyle-CssClass="TreeNodeSelected" />
                <div id="tb11" runat="server" class="ModuleTab"></div>
                <asp:TreeView ID="trvtb11" runat="server" CssClass="Tree" NodeStyle-CssClass="TreeNode" SelectedNodeStyle-CssClass="TreeNodeSelected" />
                <div id="tb12" runat="server" class="ModuleTab"></div>
                <asp:TreeView ID="trvtb12" runat="server" CssClass="Tree" NodeStyle-CssClass="TreeNode" SelectedNodeStyle-CssClass="TreeNodeSelected" />
                <div id="tb13" runat="server" class="ModuleTab"></div>
                <asp:TreeView ID="trvtb13" runat="server" CssClass="Tree" NodeStyle-CssClass="TreeNode" SelectedNodeStyle-CssClass="TreeNodeSelected" />
                <div id="tb14" runat="server" class="ModuleTab"></div>
                <asp:TreeView ID="trvtb14" runat="server" CssClass="Tree" NodeStyle-CssClass="TreeNode" SelectedNodeStyle-CssClass="TreeNodeSelected" />
                <div id="tb15" runat="server" class="ModuleTab"></div>
                <asp:TreeView ID="trvtb15" runat="server" CssClass="Tree" NodeStyle-CssClass="TreeNode" SelectedNodeStyle-CssClass="TreeNodeSelected" />
                <div id="tb16" runat="server" class="ModuleTab"></div>
                <asp:TreeView ID="trvtb16" runat="server" CssClass="Tree" NodeStyle-CssClass="TreeNode" SelectedNodeStyle-CssClass="TreeNodeSelected" />
                <div id="tb17" runat="server" class="ModuleTab"></div>
                <asp:TreeView ID="trvtb17" runat="server" CssClass="Tree" NodeStyle-CssClass="TreeNode" SelectedNodeStyle-CssClass="TreeNodeSelected" />
                <div id="tb18" runat="server" class="ModuleTab"></div>
                <asp:TreeView ID="trvtb18" runat="server" CssClass="Tree" NodeStyle-CssClass="TreeNode" SelectedNodeStyle-CssClass="TreeNodeSelected" />
                <div id="tb19" runat="server" class="ModuleTab"></div>
                <asp:TreeView ID="trvtb19" runat="server" CssClass="Tree" NodeStyle-CssClass="TreeNode" SelectedNodeStyle-CssClass="TreeNodeSelected" />
                <div id="tb20" runat="server" class="ModuleTab"></div>
                <asp:TreeView ID="trvtb20" runat="server" CssClass="Tree" NodeStyle-CssClass="TreeNode" SelectedNodeStyle-CssClass="TreeNodeSelected" />
                </div>
            </td></tr></table>
        </div>
        <img id="Img1" runat="server" src="../Images/Menu.png" alt="" visible="false" />
    </form>
    <script type="text/javascript">
        // Leaving the program without Log Out still records the user's logout.
        window.onbeforeunload = function () { if (!top.iERPLogOut && window.PageMethods) PageMethods.LogOutuser(); };
    </script>
</body>
</html>
