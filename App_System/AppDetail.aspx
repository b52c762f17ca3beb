<%@ Page Language="C#" AutoEventWireup="true" Inherits="AppDetail" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Home</title>
    <script type="text/javascript" src="../Scripts/iERP.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <ajax:ToolkitScriptManager ID="ToolkitScriptManager1" runat="server" />
        <asp:HiddenField ID="hdnLoginPassword" runat="server" />
        <asp:HiddenField ID="hdnValidateLoginName" runat="server" />
        <div id="divMainBody" runat="server" class="MainBody">
            <asp:UpdatePanel ID="uplChildBody" runat="server">
                <ContentTemplate>
                    <div id="divChildBody" runat="server">
                        <asp:HiddenField ID="hdnBranchId" runat="server" />
                        <asp:HiddenField ID="hdnEquipmentMasterId" runat="server" />
                        <asp:HiddenField ID="hdnEquipmentName" runat="server" />
                        <asp:Button ID="btnDblclickRow" runat="server" OnClick="btnDblclickRow_Click" style="display:none" />
                        <table id="tblheader" runat="server" class="PageHeader">
                            <tr>
                                <td><asp:Label ID="lblCaption" runat="server" Text="Instruments" CssClass="Caption" /></td>
                                <td class="Right">
                                    <asp:ImageButton ID="imgGridView" runat="server" ImageUrl="~/Images/TileView.png" AlternateText="Tiles" ToolTip="Tiles" OnClick="imgGridView_Click" />
                                    <asp:ImageButton ID="imgListView" runat="server" ImageUrl="~/Images/ListView.png" AlternateText="List" ToolTip="List" OnClick="imgListView_Click" />
                                </td>
                            </tr>
                        </table>
                        <asp:Panel ID="pnlGrid" runat="server">
                            <asp:Timer ID="tmrGrid" runat="server" Interval="30000" OnTick="tmrGrid_Tick" />
                            <asp:Panel ID="pnlPaging" runat="server" CssClass="Paging">
                                <asp:ImageButton ID="cmdFirst" runat="server" ImageUrl="~/Images/First.png" AlternateText="First" OnClick="cmdFirst_Click" />
                                <asp:ImageButton ID="cmdPrev" runat="server" ImageUrl="~/Images/Previous.png" AlternateText="Previous" OnClick="cmdPrev_Click" />
                                <asp:DataList ID="dlPaging" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" OnItemCommand="dlPaging_ItemCommand" OnItemDataBound="dlPaging_ItemDataBound">
                                    <ItemTemplate><asp:LinkButton ID="lnkbtnPaging" runat="server" CommandName="Paging" CommandArgument='<%# Eval("PageIndex") %>' Text='<%# Eval("PageText") %>' /></ItemTemplate>
                                </asp:DataList>
                                <asp:ImageButton ID="cmdNext" runat="server" ImageUrl="~/Images/Next.png" AlternateText="Next" OnClick="cmdNext_Click" />
                                <asp:ImageButton ID="cmdLast" runat="server" ImageUrl="~/Images/Last.png" AlternateText="Last" OnClick="cmdLast_Click" />
                            </asp:Panel>
                            <asp:DataList ID="DLProduct" runat="server" RepeatColumns="4" RepeatDirection="Horizontal" CssClass="Tiles" OnItemDataBound="DLProduct_ItemDataBound">
                                <ItemTemplate>
                                    <table class="Tile">
                                        <tr>
                                            <td class="TileHeader">
                                                <asp:HiddenField ID="hdnEquipmentMasterId" runat="server" Value='<%# Eval("EquipmentMasterId") %>' />
                                                <asp:HiddenField ID="hdListViewStatus" runat="server" Value='<%# Eval("EquipmentStatus") %>' />
                                                <asp:Image ID="imgListViewStatus" runat="server" />
                                                <asp:Label ID="lblheader" runat="server" Text='<%# Eval("EquipmentName") %>' />
                                            </td>
                                        </tr>
                                        <tr><td><%# Eval("StatusText") %></td></tr>
                                        <tr><td class="TileValues"><%# Eval("LiveValues") %></td></tr>
                                        <tr id="trPendingAlarm" runat="server">
                                            <td><asp:Image ID="imgListViewPendingAlarm" runat="server" /> Alarms <asp:Label ID="lblListViewALCount" runat="server" Text='<%# Eval("AlarmCount") %>' /></td>
                                        </tr>
                                    </table>
                                </ItemTemplate>
                            </asp:DataList>
                            <asp:Panel ID="pnlPagingBottom" runat="server" CssClass="Paging">
                                <asp:ImageButton ID="cmdFirstBottom" runat="server" ImageUrl="~/Images/First.png" AlternateText="First" OnClick="cmdFirst_Click" />
                                <asp:ImageButton ID="cmdPrevBottom" runat="server" ImageUrl="~/Images/Previous.png" AlternateText="Previous" OnClick="cmdPrev_Click" />
                                <asp:DataList ID="dlPagingBottom" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow" OnItemCommand="dlPaging_ItemCommand" OnItemDataBound="dlPaging_ItemDataBound">
                                    <ItemTemplate><asp:LinkButton ID="lnkbtnPaging" runat="server" CommandName="Paging" CommandArgument='<%# Eval("PageIndex") %>' Text='<%# Eval("PageText") %>' /></ItemTemplate>
                                </asp:DataList>
                                <asp:ImageButton ID="cmdNextBottom" runat="server" ImageUrl="~/Images/Next.png" AlternateText="Next" OnClick="cmdNext_Click" />
                                <asp:ImageButton ID="cmdLastBottom" runat="server" ImageUrl="~/Images/Last.png" AlternateText="Last" OnClick="cmdLast_Click" />
                            </asp:Panel>
                        </asp:Panel>
                        <asp:Panel ID="pnllist" runat="server" Visible="false">
                            <asp:Timer ID="tmrList" runat="server" Interval="30000" OnTick="tmrList_Tick" />
                            <asp:GridView ID="GVEquipmentDiagnosis" runat="server" AutoGenerateColumns="false" AllowSorting="true" CssClass="Grid"
                                OnSorting="SortRecords" OnRowDataBound="ItemDataBound">
                                <Columns>
                                    <asp:TemplateField HeaderText="Status">
                                        <ItemTemplate> <asp:Image ID="imgStatus" runat="server" /><asp:HiddenField ID="hdStatus" runat="server" Value='<%# Eval("EquipmentStatus") %>' /></ItemTemplate>
                                    </asp:TemplateField>
                                    <asp:BoundField DataField="EquipmentMasterId" HeaderText="Id" SortExpression="EquipmentMasterId" />
                                    <asp:BoundField DataField="EquipmentName" HeaderText="Instrument" SortExpression="EquipmentName" />
                                    <asp:BoundField DataField="LiveValues" HeaderText="Values" />
                                    <asp:TemplateField HeaderText="Alarms" SortExpression="AlarmCount">
                                        <ItemTemplate> <asp:Image ID="imgALCount" runat="server" /><asp:Label ID="lblALCount" runat="server" Text='<%# Eval("AlarmCount") %>' /></ItemTemplate>
                                    </asp:TemplateField>
                                </Columns>
                            </asp:GridView>
                        </asp:Panel>
                    </div>
                </ContentTemplate>
                <Triggers><asp:PostBackTrigger ControlID="btnDblclickRow" /></Triggers>
            </asp:UpdatePanel>
            <div id="divAlarm" runat="server" class="Popup">
                <asp:UpdatePanel ID="uplAlarm" runat="server">
                    <ContentTemplate>
                        <asp:Panel ID="pnlAlarm" runat="server">
                            <table class="PageHeader">
                                <tr>
                                    <td><asp:Label ID="lblAlarmDetailheader" runat="server" CssClass="Caption" /></td>
                                    <td class="Right"><asp:ImageButton ID="ImageButton1" runat="server" ImageUrl="~/Images/Close.png" AlternateText="Close" OnClick="ImageButton1_Click" /></td>
                                </tr>
                            </table>
                            <asp:Panel ID="PanelAlarm" runat="server" CssClass="PopupBody">
                                <asp:GridView ID="GVAlarmDetail" runat="server" AutoGenerateColumns="false" CssClass="Grid" OnRowDataBound="GVAlarmDetail_ItemDataBound">
                                    <Columns>
                                        <asp:BoundField DataField="AlarmLogDateTime" HeaderText="Date Time" />
                                        <asp:BoundField DataField="AlarmEvent" HeaderText="Alarm" />
                                        <asp:BoundField DataField="AcknowledgedOn" HeaderText="Acknowledged On" />
                                        <asp:BoundField DataField="UserName" HeaderText="Acknowledged By" />
                                        <asp:BoundField DataField="Comments" HeaderText="Comments" />
                                    </Columns>
                                </asp:GridView>
                            </asp:Panel>
                        </asp:Panel>
                    </ContentTemplate>
                </asp:UpdatePanel>
            </div>
        </div>
    </form>
</body>
</html>
