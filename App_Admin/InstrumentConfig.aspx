<%@ Page Language="C#" AutoEventWireup="true" Inherits="InstrumentConfig" %>
<%@ Register Src="~/UserControl/iERPToolBar.ascx" TagPrefix="uc" TagName="iERPToolBar" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Instrument Configuration</title>
    <script type="text/javascript" src="../Scripts/iERP.js"></script>
    <script type="text/javascript">
        function RestrictChar() { var k = window.event ? window.event.keyCode : 0; return k != 39 && k != 44 && k != 126; }
        function validateAvailabality() {
            for (var i = 1; i <= 4; i++) if ($id('txtEquipmentId' + i).value == '') { alert('Please Enter Equipment Address...'); return false; }
            return true;
        }
    </script>
</head>
<body>
    <form id="Form1" runat="server" enctype="multipart/form-data">
        <ajax:ToolkitScriptManager ID="ToolkitScriptManager1" runat="server" />
        <uc:iERPToolBar ID="iERPToolBar1" runat="server" />
        <asp:HiddenField ID="hdnUserId" runat="server" />
        <asp:HiddenField ID="hdnBusinessUnitId" runat="server" />
        <asp:HiddenField ID="hdnBranchId" runat="server" />
        <asp:HiddenField ID="hdnRecordKeyId" runat="server" Value="0" />
        <asp:HiddenField ID="hdnEquipmentId" runat="server" />
        <asp:HiddenField ID="hdnOldEquipmentId" runat="server" />
        <asp:HiddenField ID="hdnEquipmentType" runat="server" />
        <asp:HiddenField ID="hdnOldEquipmentType" runat="server" />
        <asp:HiddenField ID="hdnEquipmentPLCCode" runat="server" />
        <asp:HiddenField ID="hdnEquipmentPLCTotalSensor" runat="server" />
        <asp:HiddenField ID="hdnEquipmentPLCVersion" runat="server" />
        <asp:HiddenField ID="hdnBiometricIPAddress" runat="server" />
        <asp:HiddenField ID="hdnBreakCheck" runat="server" Value="0" />
        <asp:HiddenField ID="hdnLoginComments" runat="server" />
        <asp:HiddenField ID="hdnstatus" runat="server" />
        <asp:HiddenField ID="hdnAccessUserName" runat="server" />
        <asp:HiddenField ID="hdnAccessUserCode" runat="server" />
        <div id="divMainBody" runat="server" class="MainBody">
            <div id="divChildBody" runat="server">
                <table>
                    <tr><td class="Caption">Instrument Name</td><td><asp:TextBox ID="txtEquipmentName" runat="server" MaxLength="100" CssClass="TextBox" /></td></tr>
                    <tr><td class="Caption">Address (IP)</td><td><asp:TextBox ID="txtEquipmentId1" runat="server" MaxLength="3" Width="35" /> . <asp:TextBox ID="txtEquipmentId2" runat="server" MaxLength="3" Width="35" /> . <asp:TextBox ID="txtEquipmentId3" runat="server" MaxLength="3" Width="35" /> . <asp:TextBox ID="txtEquipmentId4" runat="server" MaxLength="3" Width="35" />
                        <asp:ImageButton ID="imgbtnCheckAvailable" runat="server" ImageUrl="~/ToolBarIcon/CALVIVIOButtonRefresh.png" AlternateText="Check availability" ToolTip="Check availability" OnClick="imgbtnCheckAvailable_Click" /></td></tr>
                    <tr><td class="Caption">Type</td><td><asp:TextBox ID="txtEquipmentType" runat="server" ReadOnly="true" /></td></tr>
                    <tr><td class="Caption">Status</td><td><asp:TextBox ID="txtStatus" runat="server" ReadOnly="true" /></td></tr>
                    <tr><td class="Caption">Log Rate</td><td><asp:DropDownList ID="cmbEquipmnetLogRate" runat="server"><asp:ListItem Value="1" Text="1 min" /><asp:ListItem Value="2" Text="2 min" /><asp:ListItem Value="5" Text="5 min" /><asp:ListItem Value="10" Text="10 min" /><asp:ListItem Value="15" Text="15 min" /><asp:ListItem Value="30" Text="30 min" /><asp:ListItem Value="60" Text="60 min" /></asp:DropDownList></td></tr>
                    <tr><td class="Caption">Active Channels</td><td><asp:DropDownList ID="cmbActiveChannel" runat="server"><asp:ListItem Value="1" Text="1" /><asp:ListItem Value="2" Text="2" /><asp:ListItem Value="3" Text="3" /><asp:ListItem Value="4" Text="4" /><asp:ListItem Value="5" Text="5" /><asp:ListItem Value="6" Text="6" /><asp:ListItem Value="7" Text="7" /><asp:ListItem Value="8" Text="8" /><asp:ListItem Value="9" Text="9" /><asp:ListItem Value="10" Text="10" /><asp:ListItem Value="11" Text="11" /><asp:ListItem Value="12" Text="12" /><asp:ListItem Value="13" Text="13" /><asp:ListItem Value="14" Text="14" /><asp:ListItem Value="15" Text="15" /><asp:ListItem Value="16" Text="16" /><asp:ListItem Value="17" Text="17" /><asp:ListItem Value="18" Text="18" /><asp:ListItem Value="19" Text="19" /><asp:ListItem Value="20" Text="20" /><asp:ListItem Value="21" Text="21" /><asp:ListItem Value="22" Text="22" /><asp:ListItem Value="23" Text="23" /><asp:ListItem Value="24" Text="24" /><asp:ListItem Value="25" Text="25" /><asp:ListItem Value="26" Text="26" /><asp:ListItem Value="27" Text="27" /><asp:ListItem Value="28" Text="28" /><asp:ListItem Value="29" Text="29" /><asp:ListItem Value="30" Text="30" /><asp:ListItem Value="31" Text="31" /><asp:ListItem Value="32" Text="32" /></asp:DropDownList></td></tr>
                    <tr><td class="Caption">Door Access</td><td><asp:DropDownList ID="cmbDoorAccessType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbDoorAccessType_SelectedIndexChanged"><asp:ListItem Value="N" Text="None" /><asp:ListItem Value="P" Text="PIN" /><asp:ListItem Value="B" Text="Biometric" /></asp:DropDownList></td></tr>
                </table>
                <asp:Panel ID="pnlDoorAccess" runat="server" Visible="false" GroupingText="Door Access">
                    <table>
                        <tr><td class="Caption">Banner Text</td><td><asp:TextBox ID="txtBiometricBannerText" runat="server" MaxLength="50" CssClass="TextBox" /></td></tr>
                        <tr><td class="Caption">User Name Display</td><td><asp:CheckBox ID="chkDoorAccessUserNameDisplay" runat="server" Text="Disabled" AutoPostBack="true" OnCheckedChanged="chkDoorAccessUserNameDisplay_CheckedChanged" /></td></tr>
                    </table>
                    <asp:Panel ID="pnlBiometricIpAddress" runat="server">
                        <table><tr><td class="Caption">Biometric Address</td><td><asp:TextBox ID="txtBiometricIPAddress1" runat="server" MaxLength="3" Width="35" /> . <asp:TextBox ID="txtBiometricIPAddress2" runat="server" MaxLength="3" Width="35" /> . <asp:TextBox ID="txtBiometricIPAddress3" runat="server" MaxLength="3" Width="35" /> . <asp:TextBox ID="txtBiometricIPAddress4" runat="server" MaxLength="3" Width="35" /></td></tr></table>
                        <div class="Caption">Access Users (name, code)</div>
                        <asp:Panel ID="pnlaccessUseCode1" runat="server" Visible="false"><asp:HiddenField ID="hdnaccessUseName1" runat="server" /><asp:HiddenField ID="hdnaccessUseCode1" runat="server" />1 <asp:TextBox ID="txtaccessUseName1" runat="server" MaxLength="20" CssClass="TextBox" /> <asp:TextBox ID="txtaccessUseCode1" runat="server" MaxLength="10" Width="80" /></asp:Panel>
                        <asp:Panel ID="pnlaccessUseCode2" runat="server" Visible="false"><asp:HiddenField ID="hdnaccessUseName2" runat="server" /><asp:HiddenField ID="hdnaccessUseCode2" runat="server" />2 <asp:TextBox ID="txtaccessUseName2" runat="server" MaxLength="20" CssClass="TextBox" /> <asp:TextBox ID="txtaccessUseCode2" runat="server" MaxLength="10" Width="80" /></asp:Panel>
                        <asp:Panel ID="pnlaccessUseCode3" runat="server" Visible="false"><asp:HiddenField ID="hdnaccessUseName3" runat="server" /><asp:HiddenField ID="hdnaccessUseCode3" runat="server" />3 <asp:TextBox ID="txtaccessUseName3" runat="server" MaxLength="20" CssClass="TextBox" /> <asp:TextBox ID="txtaccessUseCode3" runat="server" MaxLength="10" Width="80" /></asp:Panel>
                        <asp:Panel ID="pnlaccessUseCode4" runat="server" Visible="false"><asp:HiddenField ID="hdnaccessUseName4" runat="server" /><asp:HiddenField ID="hdnaccessUseCode4" runat="server" />4 <asp:TextBox ID="txtaccessUseName4" runat="server" MaxLength="20" CssClass="TextBox" /> <asp:TextBox ID="txtaccessUseCode4" runat="server" MaxLength="10" Width="80" /></asp:Panel>
                        <asp:Panel ID="pnlaccessUseCode5" runat="server" Visible="false"><asp:HiddenField ID="hdnaccessUseName5" runat="server" /><asp:HiddenField ID="hdnaccessUseCode5" runat="server" />5 <asp:TextBox ID="txtaccessUseName5" runat="server" MaxLength="20" CssClass="TextBox" /> <asp:TextBox ID="txtaccessUseCode5" runat="server" MaxLength="10" Width="80" /></asp:Panel>
                        <asp:Panel ID="pnlaccessUseCode6" runat="server" Visible="false"><asp:HiddenField ID="hdnaccessUseName6" runat="server" /><asp:HiddenField ID="hdnaccessUseCode6" runat="server" />6 <asp:TextBox ID="txtaccessUseName6" runat="server" MaxLength="20" CssClass="TextBox" /> <asp:TextBox ID="txtaccessUseCode6" runat="server" MaxLength="10" Width="80" /></asp:Panel>
                        <asp:Panel ID="pnlaccessUseCode7" runat="server" Visible="false"><asp:HiddenField ID="hdnaccessUseName7" runat="server" /><asp:HiddenField ID="hdnaccessUseCode7" runat="server" />7 <asp:TextBox ID="txtaccessUseName7" runat="server" MaxLength="20" CssClass="TextBox" /> <asp:TextBox ID="txtaccessUseCode7" runat="server" MaxLength="10" Width="80" /></asp:Panel>
                        <asp:Panel ID="pnlaccessUseCode8" runat="server" Visible="false"><asp:HiddenField ID="hdnaccessUseName8" runat="server" /><asp:HiddenField ID="hdnaccessUseCode8" runat="server" />8 <asp:TextBox ID="txtaccessUseName8" runat="server" MaxLength="20" CssClass="TextBox" /> <asp:TextBox ID="txtaccessUseCode8" runat="server" MaxLength="10" Width="80" /></asp:Panel>
                        <asp:Panel ID="pnlaccessUseCode9" runat="server" Visible="false"><asp:HiddenField ID="hdnaccessUseName9" runat="server" /><asp:HiddenField ID="hdnaccessUseCode9" runat="server" />9 <asp:TextBox ID="txtaccessUseName9" runat="server" MaxLength="20" CssClass="TextBox" /> <asp:TextBox ID="txtaccessUseCode9" runat="server" MaxLength="10" Width="80" /></asp:Panel>
                        <asp:Panel ID="pnlaccessUseCode10" runat="server" Visible="false"><asp:HiddenField ID="hdnaccessUseName10" runat="server" /><asp:HiddenField ID="hdnaccessUseCode10" runat="server" />10 <asp:TextBox ID="txtaccessUseName10" runat="server" MaxLength="20" CssClass="TextBox" /> <asp:TextBox ID="txtaccessUseCode10" runat="server" MaxLength="10" Width="80" /></asp:Panel>
                        <asp:Panel ID="pnlaccessUseCode11" runat="server" Visible="false"><asp:HiddenField ID="hdnaccessUseName11" runat="server" /><asp:HiddenField ID="hdnaccessUseCode11" runat="server" />11 <asp:TextBox ID="txtaccessUseName11" runat="server" MaxLength="20" CssClass="TextBox" /> <asp:TextBox ID="txtaccessUseCode11" runat="server" MaxLength="10" Width="80" /></asp:Panel>
                        <asp:Panel ID="pnlaccessUseCode12" runat="server" Visible="false"><asp:HiddenField ID="hdnaccessUseName12" runat="server" /><asp:HiddenField ID="hdnaccessUseCode12" runat="server" />12 <asp:TextBox ID="txtaccessUseName12" runat="server" MaxLength="20" CssClass="TextBox" /> <asp:TextBox ID="txtaccessUseCode12" runat="server" MaxLength="10" Width="80" /></asp:Panel>
                        <asp:Panel ID="pnlaccessUseCode13" runat="server" Visible="false"><asp:HiddenField ID="hdnaccessUseName13" runat="server" /><asp:HiddenField ID="hdnaccessUseCode13" runat="server" />13 <asp:TextBox ID="txtaccessUseName13" runat="server" MaxLength="20" CssClass="TextBox" /> <asp:TextBox ID="txtaccessUseCode13" runat="server" MaxLength="10" Width="80" /></asp:Panel>
                        <asp:Panel ID="pnlaccessUseCode14" runat="server" Visible="false"><asp:HiddenField ID="hdnaccessUseName14" runat="server" /><asp:HiddenField ID="hdnaccessUseCode14" runat="server" />14 <asp:TextBox ID="txtaccessUseName14" runat="server" MaxLength="20" CssClass="TextBox" /> <asp:TextBox ID="txtaccessUseCode14" runat="server" MaxLength="10" Width="80" /></asp:Panel>
                        <asp:Panel ID="pnlaccessUseCode15" runat="server" Visible="false"><asp:HiddenField ID="hdnaccessUseName15" runat="server" /><asp:HiddenField ID="hdnaccessUseCode15" runat="server" />15 <asp:TextBox ID="txtaccessUseName15" runat="server" MaxLength="20" CssClass="TextBox" /> <asp:TextBox ID="txtaccessUseCode15" runat="server" MaxLength="10" Width="80" /></asp:Panel>
                        <asp:Panel ID="pnlaccessUseCode16" runat="server" Visible="false"><asp:HiddenField ID="hdnaccessUseName16" runat="server" /><asp:HiddenField ID="hdnaccessUseCode16" runat="server" />16 <asp:TextBox ID="txtaccessUseName16" runat="server" MaxLength="20" CssClass="TextBox" /> <asp:TextBox ID="txtaccessUseCode16" runat="server" MaxLength="10" Width="80" /></asp:Panel>
                        <asp:Panel ID="pnlaccessUseCode17" runat="server" Visible="false"><asp:HiddenField ID="hdnaccessUseName17" runat="server" /><asp:HiddenField ID="hdnaccessUseCode17" runat="server" />17 <asp:TextBox ID="txtaccessUseName17" runat="server" MaxLength="20" CssClass="TextBox" /> <asp:TextBox ID="txtaccessUseCode17" runat="server" MaxLength="10" Width="80" /></asp:Panel>
                        <asp:Panel ID="pnlaccessUseCode18" runat="server" Visible="false"><asp:HiddenField ID="hdnaccessUseName18" runat="server" /><asp:HiddenField ID="hdnaccessUseCode18" runat="server" />18 <asp:TextBox ID="txtaccessUseName18" runat="server" MaxLength="20" CssClass="TextBox" /> <asp:TextBox ID="txtaccessUseCode18" runat="server" MaxLength="10" Width="80" /></asp:Panel>
                        <asp:Panel ID="pnlaccessUseCode19" runat="server" Visible="false"><asp:HiddenField ID="hdnaccessUseName19" runat="server" /><asp:HiddenField ID="hdnaccessUseCode19" runat="server" />19 <asp:TextBox ID="txtaccessUseName19" runat="server" MaxLength="20" CssClass="TextBox" /> <asp:TextBox ID="txtaccessUseCode19" runat="server" MaxLength="10" Width="80" /></asp:Panel>
                        <asp:Panel ID="pnlaccessUseCode20" runat="server" Visible="false"><asp:HiddenField ID="hdnaccessUseName20" runat="server" /><asp:HiddenField ID="hdnaccessUseCode20" runat="server" />20 <asp:TextBox ID="txtaccessUseName20" runat="server" MaxLength="20" CssClass="TextBox" /> <asp:TextBox ID="txtaccessUseCode20" runat="server" MaxLength="10" Width="80" /></asp:Panel>
                        <asp:Panel ID="pnlaccessUseCode21" runat="server" Visible="false"><asp:HiddenField ID="hdnaccessUseName21" runat="server" /><asp:HiddenField ID="hdnaccessUseCode21" runat="server" />21 <asp:TextBox ID="txtaccessUseName21" runat="server" MaxLength="20" CssClass="TextBox" /> <asp:TextBox ID="txtaccessUseCode21" runat="server" MaxLength="10" Width="80" /></asp:Panel>
                        <asp:Panel ID="pnlaccessUseCode22" runat="server" Visible="false"><asp:HiddenField ID="hdnaccessUseName22" runat="server" /><asp:HiddenField ID="hdnaccessUseCode22" runat="server" />22 <asp:TextBox ID="txtaccessUseName22" runat="server" MaxLength="20" CssClass="TextBox" /> <asp:TextBox ID="txtaccessUseCode22" runat="server" MaxLength="10" Width="80" /></asp:Panel>
                        <asp:Panel ID="pnlaccessUseCode23" runat="server" Visible="false"><asp:HiddenField ID="hdnaccessUseName23" runat="server" /><asp:HiddenField ID="hdnaccessUseCode23" runat="server" />23 <asp:TextBox ID="txtaccessUseName23" runat="server" MaxLength="20" CssClass="TextBox" /> <asp:TextBox ID="txtaccessUseCode23" runat="server" MaxLength="10" Width="80" /></asp:Panel>
                        <asp:Panel ID="pnlaccessUseCode24" runat="server" Visible="false"><asp:HiddenField ID="hdnaccessUseName24" runat="server" /><asp:HiddenField ID="hdnaccessUseCode24" runat="server" />24 <asp:TextBox ID="txtaccessUseName24" runat="server" MaxLength="20" CssClass="TextBox" /> <asp:TextBox ID="txtaccessUseCode24" runat="server" MaxLength="10" Width="80" /></asp:Panel>
                        <asp:Panel ID="pnlaccessUseCode25" runat="server" Visible="false"><asp:HiddenField ID="hdnaccessUseName25" runat="server" /><asp:HiddenField ID="hdnaccessUseCode25" runat="server" />25 <asp:TextBox ID="txtaccessUseName25" runat="server" MaxLength="20" CssClass="TextBox" /> <asp:TextBox ID="txtaccessUseCode25" runat="server" MaxLength="10" Width="80" /></asp:Panel>
                    </asp:Panel>
                </asp:Panel>
            </div>
        </div>
        <div id="divCheckInstrument" runat="server" visible="false" class="Popup" style="display:block">
            Checking the instrument, please wait...
            <asp:ImageButton ID="imgbtnBreakCheck" runat="server" ImageUrl="~/ToolBarIcon/CALVIVIOButtonExit.png" AlternateText="Break" ToolTip="Break" OnClick="imgbtnimgbtnBreakCheck_Click" />
        </div>
        <asp:Timer ID="tmrCheckInstrument" runat="server" Enabled="false" Interval="3000" OnTick="tmrCheckInstrument_OnTick" />
    </form>
</body>
</html>
