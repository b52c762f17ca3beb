<%@ Page Language="C#" AutoEventWireup="true" Inherits="RealTimeDisplay" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Real Time Display</title>
    <script type="text/javascript" src="../Scripts/iERP.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
        <ajax:ToolkitScriptManager ID="ToolkitScriptManager1" runat="server" />
        <asp:HiddenField ID="hdnRecordKeyId" runat="server" />
        <asp:HiddenField ID="hdnRecordIds" runat="server" />
        <asp:HiddenField ID="hdnUserId" runat="server" />
        <asp:HiddenField ID="hdnBusinessUnitId" runat="server" />
        <asp:HiddenField ID="hdnBranchId" runat="server" />
        <asp:HiddenField ID="hdnLoginComments" runat="server" />
        <asp:HiddenField ID="hdnVersion" runat="server" Value="0" />
        <asp:HiddenField ID="hdnEquipmenttypeGroup" runat="server" />
        <div id="divMainBody" runat="server" class="MainBody">
            <asp:UpdatePanel ID="uplChildBody" runat="server">
                <ContentTemplate>
                    <div id="divChildBody" runat="server">
                        <table class="PageHeader">
                            <tr>
                                <td><asp:Label ID="lblCaption" runat="server" Text="Real Time Display" CssClass="Caption" /></td>
                                <td class="Right">Instrument <asp:DropDownList ID="cmbInstrument" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbInstrument_SelectedIndexChanged" /></td>
                            </tr>
                        </table>
                    </div>
                </ContentTemplate>
                <Triggers><asp:PostBackTrigger ControlID="cmbInstrument" /></Triggers>
            </asp:UpdatePanel>
            <asp:Panel ID="pnlData" runat="server">
                <asp:UpdatePanel ID="UpdatePanel2" runat="server">
                    <ContentTemplate>
                        <asp:Timer ID="tmrTemp" runat="server" Interval="10000" OnTick="tmrTemp_Tick" />
                        <table class="real-time">
                            <tr>
                                <td class="real-time-heading"><asp:Label ID="lblTempratureSettings" runat="server" Text="Temperature" /></td>
                                <td id="tdCh1" runat="server"><asp:Label ID="lblCH1" runat="server" Text="CH1" /></td>
                                <td id="tdCh2" runat="server"><asp:Label ID="lblCH2" runat="server" Text="CH2" /></td>
                                <td id="tdCh3" runat="server"><asp:Label ID="lblCH3" runat="server" Text="CH3" /></td>
                                <td id="tdCh4" runat="server"><asp:Label ID="lblCH4" runat="server" Text="CH4" /></td>
                                <td id="tdCh5" runat="server"><asp:Label ID="lblCH5" runat="server" Text="CH5" /></td>
                                <td id="tdCh6" runat="server"><asp:Label ID="lblCH6" runat="server" Text="CH6" /></td>
                                <td id="tdCh7" runat="server"><asp:Label ID="lblCH7" runat="server" Text="CH7" /></td>
                                <td id="tdCh8" runat="server"><asp:Label ID="lblCH8" runat="server" Text="CH8" /></td>
                                <td id="tdCh9" runat="server"><asp:Label ID="lblCH9" runat="server" Text="CH9" /></td>
                                <td id="tdCh10" runat="server"><asp:Label ID="lblCH10" runat="server" Text="CH10" /></td>
                            </tr>
                        </table>
                        <asp:DataList ID="DLParameterT" runat="server" RepeatDirection="Horizontal" OnItemDataBound="DLProductT_ItemDataBound">
                            <ItemTemplate>
                                <table class="real-time-item">
                                    <tr><td id="td" runat="server" class="real-time-summary-text2"><asp:Label ID="lblParameterRealValue" runat="server" Text='<%# Eval("ParameterRealValue") %>' /><asp:HiddenField ID="hdnParameterType" runat="server" Value='<%# Eval("ParameterType") %>' /></td></tr>
                                    <tr><td><%# Eval("ParameterName") %> <%# Eval("ParameterUnit") %></td></tr>
                                </table>
                            </ItemTemplate>
                        </asp:DataList>
                    </ContentTemplate>
                </asp:UpdatePanel>
                <table class="real-time">
                    <tr>
                        <td id="tdST" runat="server" class="real-time-heading">Soak Time</td>
                        <td id="tdEST" runat="server" class="real-time-heading">Elapsed Soak Time</td>
                        <td id="tdLLA" runat="server" class="real-time-heading">Lower Lower Limit</td>
                        <td class="real-time-heading">Lower Limit</td>
                        <td class="real-time-heading">Set Value</td>
                        <td class="real-time-heading">Upper Limit</td>
                        <td id="tdHHA" runat="server" class="real-time-heading">Upper Upper Limit</td>
                    </tr>
                    <tr>
                        <td id="tdTST" runat="server"><asp:UpdatePanel ID="UpdatePanel4" runat="server"><ContentTemplate><asp:Label ID="txtSoakTime" runat="server" /></ContentTemplate></asp:UpdatePanel></td>
                        <td id="tdTEST" runat="server"><asp:UpdatePanel ID="UpdatePanel5" runat="server"><ContentTemplate><asp:Label ID="txtElaspsedSoakTime" runat="server" /></ContentTemplate></asp:UpdatePanel></td>
                        <td id="tdTLLA" runat="server"><asp:Label ID="txtTempratureLowerLowerLimit" runat="server" /></td>
                        <td><asp:Label ID="txtTempratureLowerLimit" runat="server" /></td>
                        <td><asp:UpdatePanel ID="UpdatePanel6" runat="server"><ContentTemplate><asp:Label ID="txtTempratureSetValue" runat="server" /></ContentTemplate></asp:UpdatePanel></td>
                        <td><asp:UpdatePanel ID="UpdatePanel7" runat="server"><ContentTemplate><asp:Label ID="txtTempratureUpperLimit" runat="server" /></ContentTemplate></asp:UpdatePanel></td>
                        <td id="tdTHHA" runat="server"><asp:UpdatePanel ID="UpdatePanel8" runat="server"><ContentTemplate><asp:Label ID="txtTempratureUpperUpperLimit" runat="server" /></ContentTemplate></asp:UpdatePanel></td>
                    </tr>
                </table>
                <table class="real-time">
                    <tr id="trHumidity" runat="server">
                        <td>
                            <asp:UpdatePanel ID="UpdatePanel3" runat="server">
                                <ContentTemplate>
                                    <div class="real-time-heading"><asp:Label ID="lblHumiditySetting" runat="server" Text="Humidity" /></div>
                                    <asp:DataList ID="DLParameterH" runat="server" RepeatDirection="Horizontal" OnItemDataBound="DLProductH_ItemDataBound">
                                        <ItemTemplate>
                                            <table class="real-time-item">
                                                <tr><td id="td" runat="server" class="real-time-summary-text2"><asp:Label ID="lblParameterRealValue" runat="server" Text='<%# Eval("ParameterRealValue") %>' /><asp:HiddenField ID="hdnParameterType" runat="server" Value='<%# Eval("ParameterType") %>' /></td></tr>
                                                <tr><td><%# Eval("ParameterName") %> <%# Eval("ParameterUnit") %></td></tr>
                                            </table>
                                        </ItemTemplate>
                                    </asp:DataList>
                                </ContentTemplate>
                            </asp:UpdatePanel>
                            <table class="real-time">
                                <tr>
                                    <td id="tdHLLA" runat="server"><div class="real-time-heading">Lower Lower Limit</div><asp:Label ID="txtHumidityLowerLowerLimit" runat="server" /></td>
                                    <td><div class="real-time-heading">Lower Limit</div><asp:Label ID="txtHumidityLowerLimit" runat="server" /></td>
                                    <td><div class="real-time-heading">Set Value</div><asp:Label ID="txtHumiditySetValue" runat="server" /></td>
                                    <td><div class="real-time-heading">Upper Limit</div><asp:Label ID="txtHumidityUpperLimit" runat="server" /></td>
                                    <td id="tdHHHA" runat="server"><div class="real-time-heading">Upper Upper Limit</div><asp:Label ID="txtHumidityUpperUpperLimit" runat="server" /></td>
                                </tr>
                            </table>
                        </td>
                    </tr>
                </table>
                <asp:UpdatePanel ID="UpdatePanel1" runat="server" UpdateMode="Conditional">
                    <ContentTemplate>
                        <asp:Literal ID="LitLine" runat="server" />
                        <table id="tblReplot" runat="server">
                            <tr>
                                <td>Primary axis from <asp:TextBox ID="txtPLL" runat="server" Width="60" /> to <asp:TextBox ID="txtPUL" runat="server" Width="60" /></td>
                                <td>Secondary axis from <asp:TextBox ID="txtSLL" runat="server" Width="60" /> to <asp:TextBox ID="txtSUL" runat="server" Width="60" /></td>
                                <td><asp:ImageButton ID="imgbtnReplot" runat="server" ImageUrl="~/Images/Replot.png" AlternateText="Replot" ToolTip="Replot" OnClick="imgbtnReplot_Click" /></td>
                            </tr>
                        </table>
                    </ContentTemplate>
                    <Triggers><asp:PostBackTrigger ControlID="imgbtnReplot" /></Triggers>
                </asp:UpdatePanel>
            </asp:Panel>
        </div>
    </form>
</body>
</html>
