<%@ Control Language="C#" AutoEventWireup="true" Inherits="iERPPrintBar" %>
<asp:HiddenField ID="hdnPageAction" runat="server" />
<asp:HiddenField ID="hdnReportQuery" runat="server" />
<asp:HiddenField ID="hdnReportPara" runat="server" />
<div id="divHeader" runat="server">
    <table class="PageHeader ToolBar">
        <tr>
            <td>
                <asp:UpdatePanel ID="uplHeader" runat="server">
                    <ContentTemplate><asp:Label ID="lblCaption" runat="server" CssClass="Caption" /> <asp:Label ID="lblMode" runat="server" /></ContentTemplate>
                </asp:UpdatePanel>
                <div id="divAnimate" runat="server"><asp:Label ID="lblloading" runat="server" CssClass="Loading" /></div>
                <asp:UpdateProgress ID="UpdateProgress1" runat="server"><ProgressTemplate>...Loading...</ProgressTemplate></asp:UpdateProgress>
            </td>
            <td id="tclRefresh" runat="server" class="Button"><asp:ImageButton ID="ibtRefresh" runat="server" ToolTip="Refresh" AlternateText="Refresh" OnClick="ibtRefresh_Click" /></td>
            <td id="tclPrint" runat="server" class="Button"><asp:ImageButton ID="ibtPrint" runat="server" ToolTip="Print" AlternateText="Print" OnClick="ibtPrint_Click" /></td>
            <td id="tclHelp" runat="server" class="Button"><asp:ImageButton ID="ibtHelp" runat="server" ToolTip="Help" AlternateText="Help" OnClick="ibtHelp_Click" /></td>
            <td id="tclExit" runat="server" class="Button"><asp:ImageButton ID="ibtExit" runat="server" ToolTip="Exit" AlternateText="Exit" OnClick="ibtExit_Click" /></td>
        </tr>
    </table>
</div>
