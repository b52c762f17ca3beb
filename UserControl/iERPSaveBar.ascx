<%@ Control Language="C#" AutoEventWireup="true" Inherits="iERPSaveBar" %>
<asp:HiddenField ID="hdnPageAction" runat="server" />
<asp:HiddenField ID="hdnRecordKeys" runat="server" />
<asp:HiddenField ID="hdnSearchName" runat="server" />
<asp:HiddenField ID="hdnSearchPara" runat="server" />
<asp:HiddenField ID="hdnValidateLoginName" runat="server" />
<asp:HiddenField ID="hdnLoginPassword" runat="server" />
<table class="PageHeader ToolBar">
    <tr>
        <td><asp:Label ID="lblCaption" runat="server" CssClass="Caption" /> <asp:Label ID="lblMode" runat="server" /> <asp:Label ID="lblloading" runat="server" CssClass="Loading" /></td>
        <td id="tclSave" runat="server" class="Button"><asp:ImageButton ID="ibtSave" runat="server" ToolTip="Save" AlternateText="Save" OnClick="ibtSave_Click" /></td>
        <td id="tclRefresh" runat="server" class="Button"><asp:ImageButton ID="ibtRefresh" runat="server" ToolTip="Refresh" AlternateText="Refresh" OnClick="ibtRefresh_Click" /></td>
        <td id="tclHelp" runat="server" class="Button"><asp:ImageButton ID="ibtHelp" runat="server" ToolTip="Help" AlternateText="Help" OnClick="ibtHelp_Click" /></td>
        <td id="tclExit" runat="server" class="Button"><asp:ImageButton ID="ibtExit" runat="server" ToolTip="Exit" AlternateText="Exit" OnClick="ibtExit_Click" /></td>
    </tr>
</table>
<asp:Button ID="btnPrintReport" runat="server" OnClick="btnPrintReport_Click" style="display:none" />
<div id="divLogin" class="Popup" style="display:none">
    <table>
        <tr><td colspan="2" class="Caption">Confirm with your login</td></tr>
        <tr><td>Login Name</td><td><asp:TextBox ID="txtLoginName" runat="server" CssClass="TextBox" /></td></tr>
        <tr><td>Password</td><td><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" CssClass="TextBox" /></td></tr>
        <tr><td>Comments</td><td><asp:TextBox ID="txtComments" runat="server" TextMode="MultiLine" CssClass="TextBox" /></td></tr>
        <tr><td colspan="2"><div id="ErrorMsg" runat="server" visible="false" class="ErrorMsg"><asp:Label ID="lblError" runat="server" /></div></td></tr>
        <tr><td></td><td>
            <asp:Button ID="btnLogin" runat="server" Text="Login" OnClick="btnLogin_Click" />
            <input type="button" value="Cancel" onclick="HidePopup('divLogin');" />
        </td></tr>
    </table>
</div>
<script type="text/javascript">
    // Save on the save bar asks for the login and comments first; the bar's Login button saves.
    function saveRecord() { ShowdivLogin(); return false; }
</script>
