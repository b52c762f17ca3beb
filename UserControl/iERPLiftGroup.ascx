<%@ Control Language="C#" AutoEventWireup="true" Inherits="UserControl_iERPLiftGroup" %>
<asp:HiddenField ID="hdnUserId" runat="server" />
<asp:HiddenField ID="hdnBookType" runat="server" />
<asp:HiddenField ID="hdnBusinessUnitId" runat="server" />
<asp:HiddenField ID="hdnBranchId" runat="server" />
<table class="Grid">
    <tr id="trlblLiftGroup" runat="server">
        <th><a id="aLift" runat="server"><asp:Label ID="lblLiftGroup" runat="server" /></a> <asp:Label ID="lblLiftGroupDescription" runat="server" /></th>
    </tr>
</table>
<asp:GridView ID="GVLift" runat="server" AutoGenerateColumns="false" ShowHeader="false" AllowPaging="true" AllowSorting="true" CssClass="Grid"
    OnPageIndexChanging="ChangePage" OnSorting="SortRecords" OnRowDataBound="ItemDataBound">
    <Columns>
        <asp:TemplateField><ItemTemplate><table><tr><td id="C" runat="server"><%# Eval("ProductName") %></td></tr></table></ItemTemplate></asp:TemplateField>
    </Columns>
</asp:GridView>
