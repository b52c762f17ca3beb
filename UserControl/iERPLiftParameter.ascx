<%@ Control Language="C#" AutoEventWireup="true" Inherits="iERPLiftParameter" %>
<asp:GridView ID="GVLiftStatus" runat="server" AutoGenerateColumns="false" CssClass="Grid" OnRowDataBound="ItemDataBound">
    <Columns>
        <asp:BoundField DataField="ParameterName" HeaderText="Parameter" />
        <asp:BoundField DataField="ParameterUnit" HeaderText="Unit" />
        <asp:BoundField DataField="ParameterValue" HeaderText="Value" />
    </Columns>
</asp:GridView>
