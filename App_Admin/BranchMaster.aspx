<%@ Page Language="C#" AutoEventWireup="true" Inherits="BranchMaster" %>
<%@ Register Src="~/UserControl/iERPToolBar.ascx" TagPrefix="uc" TagName="iERPToolBar" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Department</title>
    <script type="text/javascript" src="../Scripts/iERP.js"></script>
</head>
<body>
    <form id="Form1" runat="server" enctype="multipart/form-data">
        <ajax:ToolkitScriptManager ID="ToolkitScriptManager1" runat="server" />
        <uc:iERPToolBar ID="iERPToolBar1" runat="server" />
        <asp:HiddenField ID="hdnRecordKeyId" runat="server" Value="0" />
        <asp:HiddenField ID="hdnUserId" runat="server" />
        <asp:HiddenField ID="hdnBusinessUnitId" runat="server" />
        <asp:HiddenField ID="hdnBranchId" runat="server" />
        <asp:HiddenField ID="hdnMainEmailSystem" runat="server" />
        <asp:HiddenField ID="hdnMainSMSSystem" runat="server" />
        <div id="divMainBody" runat="server" class="MainBody">
            <div id="divChildBody" runat="server">
                <asp:HiddenField ID="hdnArchiveEmailReminderDate" runat="server" />
                <asp:HiddenField ID="hdnEmailTime" runat="server" />
                <asp:HiddenField ID="hdnEmailAddress" runat="server" />
                <asp:HiddenField ID="hdnSMSAddress" runat="server" />
                <asp:HiddenField ID="hdnMobileUserName" runat="server" />
                <asp:HiddenField ID="hdnEmailSystem" runat="server" />
                <asp:HiddenField ID="hdnSMSSystem" runat="server" />
                <asp:HiddenField ID="hdnSuperVisorEmailAddress" runat="server" />
                <table>
                    <tr><td class="Caption">Comm. Group</td><td><asp:DropDownList ID="cmbBusinessUnitId" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbBusinessUnitId_SelectedIndexChanged" /></td></tr>
                    <tr><td class="Caption">Department</td><td><asp:TextBox ID="txtBranchName" runat="server" MaxLength="100" CssClass="TextBox" /></td></tr>
                    <tr><td class="Caption">Report Header</td><td><asp:TextBox ID="txtHeaderNote" runat="server" MaxLength="500" TextMode="MultiLine" CssClass="TextBox" /></td></tr>
                    <tr><td class="Caption">Report Footer</td><td><asp:TextBox ID="txtFooterNote" runat="server" MaxLength="500" TextMode="MultiLine" CssClass="TextBox" /></td></tr>
                    <tr><td class="Caption">Archive Month</td><td><asp:DropDownList ID="cmbArchiveMonth" runat="server"><asp:ListItem Value="1" Text="January" /><asp:ListItem Value="2" Text="February" /><asp:ListItem Value="3" Text="March" /><asp:ListItem Value="4" Text="April" /><asp:ListItem Value="5" Text="May" /><asp:ListItem Value="6" Text="June" /><asp:ListItem Value="7" Text="July" /><asp:ListItem Value="8" Text="August" /><asp:ListItem Value="9" Text="September" /><asp:ListItem Value="10" Text="October" /><asp:ListItem Value="11" Text="November" /><asp:ListItem Value="12" Text="December" /></asp:DropDownList></td></tr>
                </table>
                <asp:Panel ID="pnlMainEmail" runat="server" GroupingText="E-mail Alerts">
                    <asp:RadioButton ID="rdBtnEnabled" runat="server" Checked="true" GroupName="EmailSystem" Text="Enabled" AutoPostBack="true" OnCheckedChanged="rdBtnEnabled_CheckedChanged" />
                    <asp:RadioButton ID="rdBtnDisabled" runat="server" GroupName="EmailSystem" Text="Disabled" AutoPostBack="true" OnCheckedChanged="rdBtnDisabled_CheckedChanged" />
                    <asp:Panel ID="pnlEmail" runat="server">
                        <table>
                            <tr><td class="Caption">Alert Delay (min)</td><td><asp:TextBox ID="txtEmailAlertDelay" runat="server" MaxLength="5" Width="50" /></td></tr>
                            <tr><td class="Caption">E-mail Time</td><td><asp:DropDownList ID="cmbEmailHours" runat="server"><asp:ListItem Value="0" Text="00" /><asp:ListItem Value="1" Text="01" /><asp:ListItem Value="2" Text="02" /><asp:ListItem Value="3" Text="03" /><asp:ListItem Value="4" Text="04" /><asp:ListItem Value="5" Text="05" /><asp:ListItem Value="6" Text="06" /><asp:ListItem Value="7" Text="07" /><asp:ListItem Value="8" Text="08" /><asp:ListItem Value="9" Text="09" /><asp:ListItem Value="10" Text="10" /><asp:ListItem Value="11" Text="11" /><asp:ListItem Value="12" Text="12" /><asp:ListItem Value="13" Text="13" /><asp:ListItem Value="14" Text="14" /><asp:ListItem Value="15" Text="15" /><asp:ListItem Value="16" Text="16" /><asp:ListItem Value="17" Text="17" /><asp:ListItem Value="18" Text="18" /><asp:ListItem Value="19" Text="19" /><asp:ListItem Value="20" Text="20" /><asp:ListItem Value="21" Text="21" /><asp:ListItem Value="22" Text="22" /><asp:ListItem Value="23" Text="23" /></asp:DropDownList> : <asp:DropDownList ID="cmbEmailMins" runat="server"><asp:ListItem Value="0" Text="00" /><asp:ListItem Value="1" Text="01" /><asp:ListItem Value="2" Text="02" /><asp:ListItem Value="3" Text="03" /><asp:ListItem Value="4" Text="04" /><asp:ListItem Value="5" Text="05" /><asp:ListItem Value="6" Text="06" /><asp:ListItem Value="7" Text="07" /><asp:ListItem Value="8" Text="08" /><asp:ListItem Value="9" Text="09" /><asp:ListItem Value="10" Text="10" /><asp:ListItem Value="11" Text="11" /><asp:ListItem Value="12" Text="12" /><asp:ListItem Value="13" Text="13" /><asp:ListItem Value="14" Text="14" /><asp:ListItem Value="15" Text="15" /><asp:ListItem Value="16" Text="16" /><asp:ListItem Value="17" Text="17" /><asp:ListItem Value="18" Text="18" /><asp:ListItem Value="19" Text="19" /><asp:ListItem Value="20" Text="20" /><asp:ListItem Value="21" Text="21" /><asp:ListItem Value="22" Text="22" /><asp:ListItem Value="23" Text="23" /><asp:ListItem Value="24" Text="24" /><asp:ListItem Value="25" Text="25" /><asp:ListItem Value="26" Text="26" /><asp:ListItem Value="27" Text="27" /><asp:ListItem Value="28" Text="28" /><asp:ListItem Value="29" Text="29" /><asp:ListItem Value="30" Text="30" /><asp:ListItem Value="31" Text="31" /><asp:ListItem Value="32" Text="32" /><asp:ListItem Value="33" Text="33" /><asp:ListItem Value="34" Text="34" /><asp:ListItem Value="35" Text="35" /><asp:ListItem Value="36" Text="36" /><asp:ListItem Value="37" Text="37" /><asp:ListItem Value="38" Text="38" /><asp:ListItem Value="39" Text="39" /><asp:ListItem Value="40" Text="40" /><asp:ListItem Value="41" Text="41" /><asp:ListItem Value="42" Text="42" /><asp:ListItem Value="43" Text="43" /><asp:ListItem Value="44" Text="44" /><asp:ListItem Value="45" Text="45" /><asp:ListItem Value="46" Text="46" /><asp:ListItem Value="47" Text="47" /><asp:ListItem Value="48" Text="48" /><asp:ListItem Value="49" Text="49" /><asp:ListItem Value="50" Text="50" /><asp:ListItem Value="51" Text="51" /><asp:ListItem Value="52" Text="52" /><asp:ListItem Value="53" Text="53" /><asp:ListItem Value="54" Text="54" /><asp:ListItem Value="55" Text="55" /><asp:ListItem Value="56" Text="56" /><asp:ListItem Value="57" Text="57" /><asp:ListItem Value="58" Text="58" /><asp:ListItem Value="59" Text="59" /></asp:DropDownList></td></tr>
                            <tr><td class="Caption" colspan="2">E-mail Addresses</td></tr>
                            <tr><td>1</td><td><asp:TextBox ID="txtEmailAddress1" runat="server" CssClass="TextBox" /></td></tr>
                            <tr><td>2</td><td><asp:TextBox ID="txtEmailAddress2" runat="server" CssClass="TextBox" /></td></tr>
                            <tr><td>3</td><td><asp:TextBox ID="txtEmailAddress3" runat="server" CssClass="TextBox" /></td></tr>
                            <tr><td>4</td><td><asp:TextBox ID="txtEmailAddress4" runat="server" CssClass="TextBox" /></td></tr>
                            <tr><td>5</td><td><asp:TextBox ID="txtEmailAddress5" runat="server" CssClass="TextBox" /></td></tr>
                            <tr><td class="Caption" colspan="2">Supervisor E-mail Addresses</td></tr>
                            <tr><td>1</td><td><asp:TextBox ID="txtSupervisorEmailAddress" runat="server" CssClass="TextBox" /></td></tr>
                            <tr><td>2</td><td><asp:TextBox ID="txtSupervisorEmailAddress2" runat="server" CssClass="TextBox" /></td></tr>
                        </table>
                    </asp:Panel>
                </asp:Panel>
                <asp:Panel ID="pnlMainSMS" runat="server" GroupingText="SMS Alerts">
                    <asp:RadioButton ID="rdBtnSMSEnabled" runat="server" Checked="true" GroupName="SMSSystem" Text="Enabled" AutoPostBack="true" OnCheckedChanged="rdBtnSMSEnabled_CheckedChanged" />
                    <asp:RadioButton ID="rdBtnSMSDisabled" runat="server" GroupName="SMSSystem" Text="Disabled" AutoPostBack="true" OnCheckedChanged="rdBtnSMSDisabled_CheckedChanged" />
                    <asp:Panel ID="PnlSMS" runat="server">
                        <table>
                            <tr><td class="Caption">Alert Delay (min)</td><td><asp:TextBox ID="txtSMSAlertDelay" runat="server" MaxLength="5" Width="50" /></td></tr>
                            <tr><td></td><td class="Caption">Mobile Number</td><td class="Caption">Name</td></tr>
                            <tr><td>1</td><td><asp:TextBox ID="txtmobileno1" runat="server" CssClass="TextBox" /></td><td><asp:TextBox ID="txtMobileUserName1" runat="server" CssClass="TextBox" /></td></tr>
                            <tr><td>2</td><td><asp:TextBox ID="txtmobileno2" runat="server" CssClass="TextBox" /></td><td><asp:TextBox ID="txtMobileUserName2" runat="server" CssClass="TextBox" /></td></tr>
                            <tr><td>3</td><td><asp:TextBox ID="txtmobileno3" runat="server" CssClass="TextBox" /></td><td><asp:TextBox ID="txtMobileUserName3" runat="server" CssClass="TextBox" /></td></tr>
                            <tr><td>4</td><td><asp:TextBox ID="txtmobileno4" runat="server" CssClass="TextBox" /></td><td><asp:TextBox ID="txtMobileUserName4" runat="server" CssClass="TextBox" /></td></tr>
                            <tr><td>5</td><td><asp:TextBox ID="txtmobileno5" runat="server" CssClass="TextBox" /></td><td><asp:TextBox ID="txtMobileUserName5" runat="server" CssClass="TextBox" /></td></tr>
                        </table>
                    </asp:Panel>
                </asp:Panel>
            </div>
        </div>
    </form>
</body>
</html>
