<%@ Page Language="C#" AutoEventWireup="true" Inherits="IOStatus" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>IO Status</title>
    <script type="text/javascript" src="../Scripts/iERP.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
        <ajax:ToolkitScriptManager ID="ToolkitScriptManager1" runat="server" />
        <asp:HiddenField ID="hdnUserId" runat="server" />
        <asp:HiddenField ID="hdnBusinessUnitId" runat="server" />
        <asp:HiddenField ID="hdnBranchId" runat="server" />
        <asp:HiddenField ID="hdnEquipmenttypeGroup" runat="server" />
        <asp:HiddenField ID="hdnVersion" runat="server" Value="0" />
        <div id="divMainBody" class="MainBody">
            <table class="PageHeader">
                <tr>
                    <td><asp:Label ID="lblCaption" runat="server" Text="IO Status" CssClass="Caption" /></td>
                    <td class="Right">Instrument <asp:DropDownList ID="cmbInstrument" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbInstrument_SelectedIndexChanged" />
                        <asp:ImageButton ID="imgbtnReplot" runat="server" ImageUrl="~/Images/Replot.png" AlternateText="Refresh" ToolTip="Refresh" OnClick="imgbtnReplot_Click" /></td>
                </tr>
            </table>
            <div id="divEdit" runat="server"></div>
            <asp:Panel ID="pnlData" runat="server">
                <asp:UpdatePanel ID="uplChildBody" runat="server">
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
                                        <tr><td id="td" runat="server" class="real-time-summary-text2"><asp:Label ID="lblParameterRealValue" runat="server" Text='<%# Eval("ParameterRealValue") %>' /><asp:HiddenField ID="hdnParameterType" runat="server" Value='<%# Eval("ParameterType") %>' /><asp:HiddenField ID="hdnSoakTime" runat="server" Value='<%# Eval("SoakTime") %>' /><asp:HiddenField ID="hdnElaspsedSoakTime" runat="server" Value='<%# Eval("ElaspsedSoakTime") %>' /><asp:HiddenField ID="hdnParameterSetValue" runat="server" Value='<%# Eval("ParameterSetValue") %>' /><asp:HiddenField ID="hdnRealLux" runat="server" Value='<%# Eval("RealLux") %>' /><asp:HiddenField ID="hdnRealUV" runat="server" Value='<%# Eval("RealUV") %>' /><asp:HiddenField ID="hdnRealSpeed" runat="server" Value='<%# Eval("RealSpeed") %>' /><asp:HiddenField ID="hdnRealTime" runat="server" Value='<%# Eval("RealTime") %>' /><asp:HiddenField ID="hdnSCHStatus" runat="server" Value='<%# Eval("SCHStatus") %>' /></td></tr>
                                        <tr><td><%# Eval("ParameterName") %> <%# Eval("ParameterUnit") %></td></tr>
                                    </table>
                                </ItemTemplate>
                            </asp:DataList>
                        <table class="real-time">
                            <tr><td class="real-time-heading">Lower Lower Limit</td><td class="real-time-heading">Lower Limit</td><td class="real-time-heading">Set Value</td><td class="real-time-heading">Upper Limit</td><td class="real-time-heading">Upper Upper Limit</td></tr>
                            <tr><td><asp:Label ID="txtTempratureLowerLowerLimit" runat="server" /></td><td><asp:Label ID="txtTempratureLowerLimit" runat="server" /></td><td><asp:Label ID="txtTempratureSetValue" runat="server" /></td><td><asp:Label ID="txtTempratureUpperLimit" runat="server" /></td><td><asp:Label ID="txtTempratureUpperUpperLimit" runat="server" /></td></tr>
                        </table>
                        <table class="real-time">
                            <tr id="trHumidity" runat="server">
                                <td>
                                    <div class="real-time-heading"><asp:Label ID="lblHumiditySetting" runat="server" Text="Humidity" /></div>
                                    <asp:DataList ID="DLParameterH" runat="server" RepeatDirection="Horizontal" OnItemDataBound="DLProductH_ItemDataBound">
                                <ItemTemplate>
                                    <table class="real-time-item">
                                        <tr><td id="td" runat="server" class="real-time-summary-text2"><asp:Label ID="lblParameterRealValue" runat="server" Text='<%# Eval("ParameterRealValue") %>' /><asp:HiddenField ID="hdnParameterType" runat="server" Value='<%# Eval("ParameterType") %>' /></td></tr>
                                        <tr><td><%# Eval("ParameterName") %> <%# Eval("ParameterUnit") %></td></tr>
                                    </table>
                                </ItemTemplate>
                            </asp:DataList>
                                    <table class="real-time">
                                        <tr><td class="real-time-heading">Lower Lower Limit</td><td class="real-time-heading">Lower Limit</td><td class="real-time-heading">Set Value</td><td class="real-time-heading">Upper Limit</td><td class="real-time-heading">Upper Upper Limit</td></tr>
                                        <tr><td><asp:Label ID="txtHumidityLowerLowerLimit" runat="server" /></td><td><asp:Label ID="txtHumidityLowerLimit" runat="server" /></td><td><asp:Label ID="txtHumiditySetValue" runat="server" /></td><td><asp:Label ID="txtHumidityUpperLimit" runat="server" /></td><td><asp:Label ID="txtHumidityUpperUpperLimit" runat="server" /></td></tr>
                                    </table>
                                </td>
                            </tr>
                        </table>
                        <table class="real-time">
                            <tr id="trThaw" runat="server" visible="false"><td class="real-time-heading">Soak Time</td><td><asp:Label ID="lblSoakTime" runat="server" /></td><td class="real-time-heading">Elapsed Soak Time</td><td><asp:Label ID="lblElaspsedSoakTime" runat="server" /></td><td class="real-time-heading">Set Value</td><td><asp:Label ID="lblSV" runat="server" /></td></tr>
                            <tr id="trPhotoStability" runat="server" visible="false"><td class="real-time-heading">Set Lux</td><td><asp:Label ID="lblSetLuxValue" runat="server" /></td><td class="real-time-heading">Lux</td><td><asp:Label ID="lblRealLux" runat="server" /></td><td class="real-time-heading">Set UV</td><td><asp:Label ID="lblSetUVValue" runat="server" /></td><td class="real-time-heading">UV</td><td><asp:Label ID="lblRealUV" runat="server" /></td></tr>
                            <tr id="trSCH" runat="server" visible="false"><td class="real-time-heading">Set Speed</td><td><asp:Label ID="lblSetSpeed" runat="server" /></td><td class="real-time-heading">Speed</td><td><asp:Label ID="lblMeasuredSpeed" runat="server" /></td><td class="real-time-heading">Set Time</td><td><asp:Label ID="lblSetTime" runat="server" /></td><td class="real-time-heading">Elapsed Time</td><td><asp:Label ID="lblElapsedTime" runat="server" /></td><td class="real-time-heading">Shaker</td><td><asp:Label ID="lblShakerStatus" runat="server" /></td></tr>
                        </table>
                        <table id="tblCycle" runat="server" class="real-time">
                            <tr><td class="real-time-heading">Cycle Status</td><td><asp:Label ID="lblCycleStatus" runat="server" /></td>
                                <td class="real-time-heading">Running Set Point</td><td><asp:Label ID="lblCycleRunningSetPoint" runat="server" /></td></tr>
                        </table>
                        <table class="real-time">
                            <tr><td class="real-time-heading">Inputs</td></tr>
                            <tr><td><asp:DataList ID="DLInput" runat="server" RepeatDirection="Horizontal" RepeatColumns="6" OnItemDataBound="DLInput_ItemDataBound">
                                            <ItemTemplate>
                                                <table class="real-time-item">
                                                    <tr><td id="td" runat="server"><asp:Label ID="lblIOValue" runat="server" Text='<%# Eval("IOValue") %>' /></td></tr>
                                                    <tr><td><asp:Label ID="lblIOName" runat="server" Text='<%# Eval("IOName") %>' /></td></tr>
                                                </table>
                                            </ItemTemplate>
                                        </asp:DataList></td></tr>
                            <tr><td class="real-time-heading">Outputs</td></tr>
                            <tr><td><asp:DataList ID="DLOutput" runat="server" RepeatDirection="Horizontal" RepeatColumns="6" OnItemDataBound="DLOutput_ItemDataBound">
                                            <ItemTemplate>
                                                <table class="real-time-item">
                                                    <tr><td id="td" runat="server"><asp:Label ID="lblIOValue" runat="server" Text='<%# Eval("IOValue") %>' /></td></tr>
                                                    <tr><td><asp:Label ID="lblIOName" runat="server" Text='<%# Eval("IOName") %>' /></td></tr>
                                                </table>
                                            </ItemTemplate>
                                        </asp:DataList></td></tr>
                        </table>
                    </ContentTemplate>
                </asp:UpdatePanel>
            </asp:Panel>
        </div>
    </form>
</body>
</html>
