<%@ Page Language="C#" AutoEventWireup="true" Inherits="InstrumentSetting" %>
<%@ Register Src="~/UserControl/iERPToolBar.ascx" TagPrefix="uc" TagName="iERPToolBar" %>
<%@ Register TagPrefix="unlv" Namespace="UNLV.IAP.WebControls" Assembly="HtmlColorDropDown" %>
<%@ Register TagPrefix="ie" Namespace="iERPControls" Assembly="iERP" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Instrument Settings</title>
    <script type="text/javascript" src="../Scripts/iERP.js"></script>
    <script type="text/javascript">
        function jm_currencymask(box, decimals) { return extractNumber(box, decimals == null ? 1 : decimals, true); }
    </script>
</head>
<body>
    <form id="Form1" runat="server" enctype="multipart/form-data">
        <ajax:ToolkitScriptManager ID="ToolkitScriptManager1" runat="server" />
        <uc:iERPToolBar ID="iERPToolBar1" runat="server" ValidateLogin="true" />
        <asp:HiddenField ID="hdnRecordKeyId" runat="server" Value="0" />
        <asp:HiddenField ID="hdnRecordIds" runat="server" />
        <asp:HiddenField ID="hdnUserId" runat="server" />
        <asp:HiddenField ID="hdnBusinessUnitId" runat="server" />
        <asp:HiddenField ID="hdnBranchId" runat="server" />
        <asp:HiddenField ID="hdnEquipmentId" runat="server" />
        <asp:HiddenField ID="hdnEquipmentType" runat="server" />
        <asp:HiddenField ID="hdnstatus" runat="server" />
        <asp:HiddenField ID="hdnLoginComments" runat="server" />
        <asp:HiddenField ID="hdnRecordKeys" runat="server" />
        <asp:HiddenField ID="hdnRecordRows" runat="server" />
        <asp:HiddenField ID="hdnEquipmentMasterParameterId" runat="server" />
        <asp:HiddenField ID="hdnEquipmentMasterId" runat="server" />
        <asp:HiddenField ID="hdnParameterName" runat="server" />
        <asp:HiddenField ID="hdnParameterUnit" runat="server" />
        <asp:HiddenField ID="hdnParameterResolution" runat="server" />
        <asp:HiddenField ID="hdnParameterColor" runat="server" />
        <asp:HiddenField ID="hdnParameterColorCode" runat="server" />
        <asp:HiddenField ID="hdnParameterLowerLimit" runat="server" />
        <asp:HiddenField ID="hdnParameterUpperLimit" runat="server" />
        <asp:HiddenField ID="hdnEquipmentMasterParameterNo" runat="server" />
        <asp:HiddenField ID="hdnParameterAxis" runat="server" />
        <asp:HiddenField ID="hdnParameterAlert" runat="server" />
        <asp:HiddenField ID="hdnTempratureParameterValue" runat="server" />
        <asp:HiddenField ID="hdnHumidityParameterValue" runat="server" />
        <asp:HiddenField ID="hdnLUXParameterValue" runat="server" />
        <asp:HiddenField ID="hdnUVParameterValue" runat="server" />
        <asp:HiddenField ID="hdnEquipmenttypeGroup" runat="server" />
        <asp:HiddenField ID="hdnVersion" runat="server" />
        <asp:HiddenField ID="hdnTempratureSetValueLL" runat="server" />
        <asp:HiddenField ID="hdnTempratureSetValueHL" runat="server" />
        <asp:HiddenField ID="hdnHumiditySetValueLL" runat="server" />
        <asp:HiddenField ID="hdnHumiditySetValueHL" runat="server" />
        <asp:HiddenField ID="hdnSoakTime1" runat="server" />
        <asp:HiddenField ID="hdnSoakTime2" runat="server" />
        <asp:HiddenField ID="hdnSoakTime3" runat="server" />
        <asp:HiddenField ID="hdnSoakTime4" runat="server" />
        <asp:HiddenField ID="hdnBreakCheck" runat="server" Value="0" />
        <div id="divHeader" runat="server"></div>
        <div id="divMainBody" runat="server" class="MainBody">
        <asp:UpdatePanel ID="uplChildBody" runat="server"><ContentTemplate>
            <div id="divChildBody" runat="server">
                <ajax:TabContainer ID="tabInstrument" runat="server"><ajax:TabPanel ID="tabInstrumentList" runat="server" HeaderText="Instrument"><ContentTemplate>
                    <table>
                        <tr><td class="Caption">Instrument Name</td><td><asp:TextBox ID="txtEquipmentName" runat="server" ReadOnly="true" CssClass="TextBox" /></td>
                            <td class="Caption">Status</td><td><asp:TextBox ID="txtStatus" runat="server" ReadOnly="true" /></td></tr>
                        <tr><td class="Caption">Address (IP)</td><td><asp:TextBox ID="txtEquipmentId1" runat="server" ReadOnly="true" Width="35" /> . <asp:TextBox ID="txtEquipmentId2" runat="server" ReadOnly="true" Width="35" /> . <asp:TextBox ID="txtEquipmentId3" runat="server" ReadOnly="true" Width="35" /> . <asp:TextBox ID="txtEquipmentId4" runat="server" ReadOnly="true" Width="35" /></td>
                            <td class="Caption">Log Rate (min)</td><td><asp:TextBox ID="txtEquipmnetLogRate" runat="server" ReadOnly="true" Width="50" /></td></tr>
                    </table>
                    <asp:ImageButton ID="btnEquipmentDetails" runat="server" ImageUrl="~/ToolBarIcon/CALVIVIOButtonRefresh.png" AlternateText="Read values" ToolTip="Read values from the instrument" OnClick="btnEquipmentDetails_Click" /> Read values from the instrument
                    <asp:Panel ID="pnlWait" runat="server" Visible="false"><img id="ImgWait" runat="server" src="~/Images/Restart.png" alt="" /> Please wait...</asp:Panel>
                    <asp:Panel ID="pnlContainer" runat="server" ScrollBars="Auto">
                        <asp:GridView ID="GVDeviceParameter" runat="server" AutoGenerateColumns="false" AllowSorting="true" CssClass="Grid" OnRowDataBound="ItemDataBound" OnSorting="SortRecords">
                            <Columns>
                                <asp:TemplateField><ItemTemplate> <asp:CheckBox ID="chkRecordId" runat="server" AutoPostBack="true" OnCheckedChanged="chkRecordId_SelectedIndexChanged" /></ItemTemplate></asp:TemplateField>
                                <asp:BoundField DataField="EquipmentMasterParameterId" ItemStyle-CssClass="hiddencol" HeaderStyle-CssClass="hiddencol" />
                                <asp:BoundField DataField="EquipmentMasterId" ItemStyle-CssClass="hiddencol" HeaderStyle-CssClass="hiddencol" />
                                <asp:TemplateField HeaderText="Channel"><ItemTemplate> <ie:InputLabel ID="lblParameterName" runat="server" Text='<%# Eval("ParameterName") %>' Width="140" /></ItemTemplate></asp:TemplateField>
                                <asp:TemplateField HeaderText="Unit"><ItemTemplate> <ie:InputLabel ID="lblUnit" runat="server" Width="50" /></ItemTemplate></asp:TemplateField>
                                <asp:TemplateField HeaderText="Resolution"><ItemTemplate> <asp:Label ID="lblParameterResolution" runat="server" /></ItemTemplate></asp:TemplateField>
                                <asp:TemplateField HeaderText="Colour"><ItemTemplate> <unlv:HtmlColorDropDown ID="cmbColors" runat="server" /></ItemTemplate></asp:TemplateField>
                                <asp:TemplateField HeaderText="Type"><ItemTemplate> <asp:Label ID="lblParameterType" runat="server" Text='<%# Eval("ParameterType") %>' /></ItemTemplate></asp:TemplateField>
                                <asp:TemplateField HeaderText="Lower Limit"><ItemTemplate> <asp:TextBox ID="txtParameterLowerLimit" runat="server" Text='<%# Eval("ParameterLowerLimit") %>' Width="60" onkeyup="return jm_currencymask(this);" /></ItemTemplate></asp:TemplateField>
                                <asp:TemplateField HeaderText="Upper Limit"><ItemTemplate> <asp:TextBox ID="txtParameterUpperLimit" runat="server" Text='<%# Eval("ParameterUpperLimit") %>' Width="60" onkeyup="return jm_currencymask(this);" /></ItemTemplate></asp:TemplateField>
                                <asp:BoundField DataField="ParameterRealValue" HeaderText="Value" />
                                <asp:TemplateField HeaderText="Axis"><ItemTemplate> <asp:DropDownList ID="cmbParameterAxis" runat="server"><asp:ListItem Value="0" Text="Primary" /><asp:ListItem Value="1" Text="Secondary" /></asp:DropDownList></ItemTemplate></asp:TemplateField>
                            </Columns>
                        </asp:GridView>
                    </asp:Panel>
                </ContentTemplate></ajax:TabPanel><ajax:TabPanel ID="TabEquipmentSettings" runat="server" HeaderText="Settings"><ContentTemplate>
                    <asp:Panel ID="PnlTempratureSettings" runat="server">
                        <div class="Caption"><asp:Label ID="lblTempratureSettings" runat="server" Text="Temperature" /></div>
                        <table>
                            <tr><td><asp:Label ID="lblSV1" runat="server" Text="1" Visible="false" /> Set Value</td><td><asp:TextBox ID="txtTempratureSetValue" runat="server" Width="60" AutoPostBack="true" OnTextChanged="txtTempratureSetValue_TextChanged" /></td>
                                <td>PID KP</td><td><asp:TextBox ID="txtTempraturePIDKP" runat="server" Width="60" /></td><td>PID TS</td><td><asp:TextBox ID="txtTempraturePIDTS" runat="server" Width="60" /></td></tr>
                            <tr><td><asp:Label ID="lblLL1" runat="server" Text="1" Visible="false" /> Lower Limit</td><td><asp:TextBox ID="txtTempratureLowerLimit" runat="server" Width="60" /></td>
                                <td>PID TI</td><td><asp:TextBox ID="txtTempraturePIDTI" runat="server" Width="60" /></td><td>PID Cycle Time</td><td><asp:TextBox ID="txtTempraturePIDCycleTime" runat="server" Width="60" /></td>
                                <td><asp:Panel ID="PnlTempLowerLowerLimit" runat="server" Visible="false">Lower Lower Limit <asp:TextBox ID="txtTempLowerLowerLimit" runat="server" Width="60" /></asp:Panel></td></tr>
                            <tr><td><asp:Label ID="lblHL1" runat="server" Text="1" Visible="false" /> Upper Limit</td><td><asp:TextBox ID="txtTempratureUpperLimit" runat="server" Width="60" /></td>
                                <td>PID TD</td><td><asp:TextBox ID="txtTempraturePIDTD" runat="server" Width="60" /></td><td>PID Output Power</td><td><asp:TextBox ID="txtTempraturePIDOutputPower" runat="server" Width="60" /></td>
                                <td><asp:Panel ID="PnlTempUpperUpperLimit" runat="server" Visible="false">Upper Upper Limit <asp:TextBox ID="txtTempUpperUpperLimit" runat="server" Width="60" /></asp:Panel></td></tr>
                            <tr><td>Total Sensors</td><td><asp:TextBox ID="txtTempratureTotalSensor" runat="server" Width="60" ReadOnly="true" /></td>
                                <td>Cooling</td><td><asp:DropDownList ID="cmbTempratureCooling" runat="server"><asp:ListItem Value="0" Text="Off" /><asp:ListItem Value="1" Text="On" /></asp:DropDownList></td></tr>
                        </table>
                        <asp:Panel ID="pnlThaw" runat="server" Visible="false">
                            <table>
                                <tr><td></td><td>Set Value</td><td>Lower Limit</td><td>Upper Limit</td></tr>
                                <tr><td>Step 2</td><td><asp:TextBox ID="txtTempratureSetValue2" runat="server" Width="60" /></td><td><asp:TextBox ID="txtTempratureLowerLimit2" runat="server" Width="60" /></td><td><asp:TextBox ID="txtTempratureUpperLimit2" runat="server" Width="60" /></td></tr>
                                <tr><td>Step 3</td><td><asp:TextBox ID="txtTempratureSetValue3" runat="server" Width="60" /></td><td><asp:TextBox ID="txtTempratureLowerLimit3" runat="server" Width="60" /></td><td><asp:TextBox ID="txtTempratureUpperLimit3" runat="server" Width="60" /></td></tr>
                                <tr><td>Step 4</td><td><asp:TextBox ID="txtTempratureSetValue4" runat="server" Width="60" /></td><td><asp:TextBox ID="txtTempratureLowerLimit4" runat="server" Width="60" /></td><td><asp:TextBox ID="txtTempratureUpperLimit4" runat="server" Width="60" /></td></tr>
                                <tr><td></td><td>Soak Time (h : m)</td><td>Ramp Time</td></tr>
                                <tr><td>Step 1</td><td><asp:TextBox ID="txtSoakTimeH1" runat="server" Width="30" /> : <asp:TextBox ID="txtSoakTimeM1" runat="server" Width="30" /></td><td><asp:TextBox ID="txtRampTime1" runat="server" Width="60" /></td></tr>
                                <tr><td>Step 2</td><td><asp:TextBox ID="txtSoakTimeH2" runat="server" Width="30" /> : <asp:TextBox ID="txtSoakTimeM2" runat="server" Width="30" /></td><td><asp:TextBox ID="txtRampTime2" runat="server" Width="60" /></td></tr>
                                <tr><td>Step 3</td><td><asp:TextBox ID="txtSoakTimeH3" runat="server" Width="30" /> : <asp:TextBox ID="txtSoakTimeM3" runat="server" Width="30" /></td><td><asp:TextBox ID="txtRampTime3" runat="server" Width="60" /></td></tr>
                                <tr><td>Step 4</td><td><asp:TextBox ID="txtSoakTimeH4" runat="server" Width="30" /> : <asp:TextBox ID="txtSoakTimeM4" runat="server" Width="30" /></td><td><asp:TextBox ID="txtRampTime4" runat="server" Width="60" /></td></tr>
                                <tr><td>Range</td><td><asp:TextBox ID="txtLowerRange" runat="server" Width="60" /></td><td><asp:TextBox ID="txtHigherRange" runat="server" Width="60" /></td><td>Cycles <asp:TextBox ID="txtNoOfCycles" runat="server" Width="60" /></td></tr>
                            </table>
                        </asp:Panel>
                    </asp:Panel>
                    <asp:Panel ID="pnlSterilization" runat="server" Visible="false">
                        <asp:Label ID="lblSterilizationSetValue" runat="server" Text="Sterilization Set Value" /> <asp:TextBox ID="txtSterilizationSV" runat="server" Width="60" /> <asp:Label ID="Label6" runat="server" Text="&deg;C" />
                        <asp:Label ID="lblSterilizationTime" runat="server" Text="Time" /> <asp:TextBox ID="txtSterilizationTime" runat="server" Width="60" />
                    </asp:Panel>
                    <asp:Panel ID="PnlHumiditySettings" runat="server" Visible="false">
                        <div class="Caption"><asp:Label ID="lblHumiditySetting" runat="server" Text="Humidity" /></div>
                        <table>
                            <tr><td>Set Value</td><td><asp:TextBox ID="txtHumiditySetValue" runat="server" Width="60" AutoPostBack="true" OnTextChanged="txtHumiditySetValue_TextChanged" /></td>
                                <td>PID KP</td><td><asp:TextBox ID="txtHumidityPIDKP" runat="server" Width="60" /></td><td>PID TS</td><td><asp:TextBox ID="txtHumidityPIDTS" runat="server" Width="60" /></td></tr>
                            <tr><td>Lower Limit</td><td><asp:TextBox ID="txtHumidityLowerLimit" runat="server" Width="60" /></td>
                                <td>PID TI</td><td><asp:TextBox ID="txtHumidityPIDTI" runat="server" Width="60" /></td><td>PID Cycle Time</td><td><asp:TextBox ID="txtHumidityPIDCycleTime" runat="server" Width="60" /></td>
                                <td><asp:Panel ID="PnlHumLowerLowerLimit" runat="server" Visible="false">Lower Lower Limit <asp:TextBox ID="txtHumLowerLowerLimit" runat="server" Width="60" /></asp:Panel></td></tr>
                            <tr><td>Upper Limit</td><td><asp:TextBox ID="txtHumidityUpperLimit" runat="server" Width="60" /></td>
                                <td>PID TD</td><td><asp:TextBox ID="txtHumidityPIDTD" runat="server" Width="60" /></td><td>PID Output Power</td><td><asp:TextBox ID="txtHumidityPIDOutputPower" runat="server" Width="60" /></td>
                                <td><asp:Panel ID="PnlHumUpperUpperLimit" runat="server" Visible="false">Upper Upper Limit <asp:TextBox ID="txtHumUpperUpperLimit" runat="server" Width="60" /></asp:Panel></td></tr>
                            <tr><td>Total Sensors</td><td><asp:TextBox ID="txtHumidityTotalSensor" runat="server" Width="60" ReadOnly="true" /></td>
                                <td><asp:Label ID="lblcooling" runat="server" Text="Cooling" /></td><td><asp:DropDownList ID="cmbHumidityCooling" runat="server"><asp:ListItem Value="0" Text="Off" /><asp:ListItem Value="1" Text="On" /></asp:DropDownList></td></tr>
                        </table>
                    </asp:Panel>
                    <asp:Panel ID="PnlLuxUVSettings1" runat="server" Visible="false">
                        <div class="Caption"><asp:Label ID="lblLUVSetting" runat="server" Text="Lux / UV" /></div>
                        <asp:Label ID="lblSetLux" runat="server" Text="Set Lux" /> <asp:TextBox ID="txtLUVSettingLxuValue" runat="server" Width="60" /> <asp:Label ID="txtLUVSettingLxuValueUnit" runat="server" Text="klux" />
                        <asp:Label ID="lblSetUV" runat="server" Text="Set UV" /> <asp:TextBox ID="txtLUVSettingUVValue" runat="server" Width="60" /> <asp:Label ID="txtLUVSettingUVValueUnit" runat="server" Text="W/m&sup2;" />
                    </asp:Panel>
                    <asp:Panel ID="PnlLuxUVSettings2" runat="server" Visible="false">
                        <asp:Label ID="lblSetMesuredLuxIntensity" runat="server" Text="Measured Lux" /> <asp:TextBox ID="txtLUVSettingLUXIntensity" runat="server" Width="60" /> <asp:Label ID="txtLUVSettingLUXIntensityUnit" runat="server" Text="klux" />
                        <asp:Label ID="lblSetMesuredUVIntensity" runat="server" Text="Measured UV" /> <asp:TextBox ID="txtLUVSettingUVIntensity" runat="server" Width="60" /> <asp:Label ID="txtLUVSettingUVIntensityUnit" runat="server" Text="W/m&sup2;" />
                    </asp:Panel>
                    <asp:Panel ID="pnlSCHSetting1" runat="server" Visible="false">
                        <div class="Caption"><asp:Label ID="lblSCHHeader" runat="server" Text="Shaker" /></div>
                        <asp:Label ID="lblSetSpeed" runat="server" Text="Set Speed" /> <asp:TextBox ID="txtSetSpeed" runat="server" Width="60" /> <asp:Label ID="Label3" runat="server" Text="rpm" />
                        <asp:Label ID="lblSetTime" runat="server" Text="Set Time" /> <asp:TextBox ID="txtSetTime" runat="server" Width="60" /> <asp:Label ID="txtSetTimeUnit" runat="server" Text="min" />
                    </asp:Panel>
                    <asp:Panel ID="pnlSCHSetting2" runat="server" Visible="false">
                        <asp:Label ID="lblSetSpeedLowAlarm" runat="server" Text="Speed Low Alarm" /> <asp:TextBox ID="txtSetSpeedLowAlarm" runat="server" Width="60" /> <asp:Label ID="lblSetSpeedLowAlarmUnit" runat="server" Text="rpm" />
                        <asp:Label ID="lblSetSpeedHighAlarm" runat="server" Text="Speed High Alarm" /> <asp:TextBox ID="txtSetSpeedHighAlarm" runat="server" Width="60" /> <asp:Label ID="lblSetSpeedHighAlarmUnit" runat="server" Text="rpm" />
                    </asp:Panel>
                    <asp:Panel ID="pnlCO2Setting" runat="server" Visible="false">
                        <div class="Caption"><asp:Label ID="Label1" runat="server" Text="CO2" /></div>
                        <asp:Label ID="lblCO2SetValue" runat="server" Text="Set Value" /> <asp:TextBox ID="txtCO2SetValue" runat="server" Width="60" /> <asp:Label ID="lblCO2SetValueUnit" runat="server" Text="%" />
                        <asp:Label ID="lblCO2LowAlarm" runat="server" Text="Low Alarm" /> <asp:TextBox ID="txtCO2LowAlarm" runat="server" Width="60" /> <asp:Label ID="lblCO2LowAlarmUnit" runat="server" Text="%" />
                        <asp:Label ID="lblCO2HighAlarm" runat="server" Text="High Alarm" /> <asp:TextBox ID="txtCO2HighAlarm" runat="server" Width="60" /> <asp:Label ID="lblCO2HighAlarmUnit" runat="server" Text="%" />
                    </asp:Panel>
                    <asp:Panel ID="pnlO2Setting" runat="server" Visible="false">
                        <div class="Caption"><asp:Label ID="Label2" runat="server" Text="O2" /></div>
                        <asp:Label ID="lblO2SetValue" runat="server" Text="Set Value" /> <asp:TextBox ID="txtO2SetValue" runat="server" Width="60" /> <asp:Label ID="lblO2SetValueUnit" runat="server" Text="%" />
                        <asp:Label ID="lblO2LowAlarm" runat="server" Text="Low Alarm" /> <asp:TextBox ID="txtO2LowAlarm" runat="server" Width="60" /> <asp:Label ID="lblO2LowAlarmUnit" runat="server" Text="%" />
                        <asp:Label ID="lblO2HighAlarm" runat="server" Text="High Alarm" /> <asp:TextBox ID="txtO2HighAlarm" runat="server" Width="60" /> <asp:Label ID="lblO2HighAlarmUnit" runat="server" Text="%" />
                    </asp:Panel>
                </ContentTemplate></ajax:TabPanel><ajax:TabPanel ID="tabInstrumentWrite" runat="server" HeaderText="Requests"><ContentTemplate>
                    <asp:Panel ID="pnlWriteEvent" runat="server" ScrollBars="Auto">
                        <asp:GridView ID="GVEquipmentWriteStatus" runat="server" AutoGenerateColumns="false" CssClass="Grid" OnRowDataBound="ItemDataBoundWriteStatus">
                            <Columns>
                                <asp:TemplateField><ItemTemplate> <asp:CheckBox ID="chkRecordId" runat="server" /></ItemTemplate></asp:TemplateField>
                                <asp:BoundField DataField="EquipmentMasterWriteId" ItemStyle-CssClass="hiddencol" HeaderStyle-CssClass="hiddencol" />
                                <asp:BoundField DataField="EquipmentMasterId" ItemStyle-CssClass="hiddencol" HeaderStyle-CssClass="hiddencol" />
                                <asp:BoundField DataField="EquipmentName" HeaderText="Instrument" />
                                <asp:BoundField DataField="RequestedOn" HeaderText="Requested On" />
                                <asp:BoundField DataField="SettingParameterLabel" HeaderText="Request" />
                                <asp:BoundField DataField="SettingParameterValue" HeaderText="Value" />
                                <asp:BoundField DataField="ProcessedOn" HeaderText="Processed On" />
                                <asp:BoundField DataField="StatusText" HeaderText="Status" />
                            </Columns>
                        </asp:GridView>
                    </asp:Panel>
                    <asp:Button ID="BtnCancel" runat="server" Text="Cancel" OnClick="BtnCancel_Click" />
                </ContentTemplate></ajax:TabPanel></ajax:TabContainer>
            </div>
        </ContentTemplate></asp:UpdatePanel>
        </div>
        <asp:UpdatePanel ID="upnlTimer1" runat="server"><ContentTemplate>
            <asp:Timer ID="Timer1" runat="server" Enabled="false" Interval="5000" OnTick="Timer1_Tick" />
            <asp:Timer ID="TimerGetValues" runat="server" Enabled="false" Interval="10000" OnTick="TimerGetValues_Tick" />
        </ContentTemplate></asp:UpdatePanel>
    </form>
</body>
</html>
