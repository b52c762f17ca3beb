<%@ Control Language="C#" AutoEventWireup="true" Inherits="ucOnline_Grid" %>
<asp:Label ID="lblEquipmentName" runat="server" CssClass="Caption" />
<asp:GridView ID="GVOnline" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowSorting="true" CssClass="Grid"
    OnPageIndexChanging="ChangePage" OnSorting="SortRecords" OnRowDataBound="ItemDataBound" OnRowCommand="GVOnline_RowCommand" OnRowCreated="GVOnline_RowCreated">
    <Columns>
        <asp:TemplateField>
            <ItemTemplate>
                <asp:ImageButton ID="imgExpandColaps" runat="server" CommandName="Add" ImageUrl="~/Images/plus-icon.jpg" AlternateText="+" />
                <asp:Panel ID="pnlEquipment" runat="server" Visible="false">
                    Limits <%# Eval("ParameterLowerLimit") %> to <%# Eval("ParameterUpperLimit") %>, read <%# Eval("RealValueTime") %>
                </asp:Panel>
            </ItemTemplate>
        </asp:TemplateField>
        <asp:BoundField DataField="ParameterName" HeaderText="Channel" SortExpression="ParameterName" />
        <asp:BoundField DataField="ParameterRealValue" HeaderText="Value" SortExpression="ParameterRealValue" />
        <asp:BoundField DataField="ParameterUnit" HeaderText="Unit" />
    </Columns>
</asp:GridView>
