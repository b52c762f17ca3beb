<%@ Control Language="C#" AutoEventWireup="true" Inherits="iERPDataLogPrintBar" %>
<asp:HiddenField ID="hdnPageAction" runat="server" />
<table class="PageHeader ToolBar">
    <tr>
        <td><asp:Label ID="lblCaption" runat="server" CssClass="Caption" /> <asp:Label ID="lblMode" runat="server" /> <asp:Label ID="lblloading" runat="server" CssClass="Loading" /></td>
        <td class="Button"><asp:ImageButton ID="ibtGraph" runat="server" ImageUrl="~/Images/Graph.svg" ToolTip="Graph" AlternateText="Graph" OnClick="ibtGraph_Click" /></td>
        <td id="tclRefresh" runat="server" class="Button"><asp:ImageButton ID="ibtRefresh" runat="server" ToolTip="Refresh" AlternateText="Refresh" OnClick="ibtRefresh_Click" /></td>
        <td class="Button"><asp:ImageButton ID="ibtPrint" runat="server" ToolTip="Print" AlternateText="Print" OnClick="ibtPrint_Click" /></td>
        <td class="Button"><asp:ImageButton ID="ibtHelp" runat="server" ToolTip="Help" AlternateText="Help" OnClick="ibtHelp_Click" /></td>
        <td class="Button"><asp:ImageButton ID="ibtExit" runat="server" ToolTip="Exit" AlternateText="Exit" OnClick="ibtExit_Click" /></td>
    </tr>
</table>
