<%@ Page Language="C#" AutoEventWireup="true" Inherits="EmailSMSSetup" %>
<%@ Register Src="~/UserControl/iERPToolBar.ascx" TagPrefix="uc" TagName="iERPToolBar" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Alarm E-mail and SMS Setup</title>
    <script type="text/javascript" src="../Scripts/iERP.js"></script>
</head>
<body>
    <form id="Form1" runat="server" enctype="multipart/form-data">
        <ajax:ToolkitScriptManager ID="ToolkitScriptManager1" runat="server" />
        <div id="divHeader" runat="server"><uc:iERPToolBar ID="iERPToolBar1" runat="server" /></div>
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
        <asp:HiddenField ID="hdnBranchMasterEmailSyatem" runat="server" />
        <asp:HiddenField ID="hdnBranchMasterSMSSystem" runat="server" />
        <asp:HiddenField ID="hdnApplicationSetupEmailSystem" runat="server" />
        <asp:HiddenField ID="hdnApplicationSetupSMSSystem" runat="server" />
        <asp:HiddenField ID="hdnEmailSelectedItem" runat="server" />
        <div id="divMainBody" runat="server" class="MainBody">
            <asp:UpdatePanel ID="uplChildBody" runat="server">
                <ContentTemplate>
                    <div id="divChildBody" runat="server">
                        <table>
                            <tr><td class="Caption">Instrument</td><td><asp:TextBox ID="txtEquipmentName" runat="server" ReadOnly="true" CssClass="TextBox" /></td></tr>
                            <tr><td class="Caption">Status</td><td><asp:TextBox ID="txtStatus" runat="server" ReadOnly="true" CssClass="TextBox" /></td></tr>
                            <tr><td></td><td><asp:CheckBox ID="CheckBox1" runat="server" Text="For all instruments of this type" /></td></tr>
                        </table>
                        <asp:Panel ID="pnlWait" runat="server" Visible="false"><img id="ImgWait" runat="server" src="~/Images/pending-alarm.gif" alt="Wait" /> Please wait...</asp:Panel>
                        <ajax:TabContainer ID="tabInstrument" runat="server"><ajax:TabPanel ID="tabInstrumentList" runat="server" HeaderText="Alarms">
                                <ContentTemplate>
                                    <asp:Panel ID="pnlContainer" runat="server">
                                        <table>
                                            <tr>
                                                <td class="Caption"><asp:CheckBox ID="ChkEmailAll" runat="server" Text="E-mail: all" AutoPostBack="true" OnCheckedChanged="ChkEmailAll_CheckedChanged" /></td>
                                                <td class="Caption"><asp:CheckBox ID="ChkSMSAll" runat="server" Text="SMS: all" AutoPostBack="true" OnCheckedChanged="ChkSMSAll_CheckedChanged" /></td>
                                            </tr>
                                            <tr>
                                                <td><asp:Panel ID="PnlEmailStatus" runat="server"><asp:CheckBoxList ID="ChkEmailStatus" runat="server" /></asp:Panel></td>
                                                <td><asp:Panel ID="PnlSMSStatus" runat="server"><asp:CheckBoxList ID="ChkSMSStatus" runat="server" /></asp:Panel></td>
                                            </tr>
                                        </table>
                                    </asp:Panel>
                                </ContentTemplate>
                            </ajax:TabPanel></ajax:TabContainer>
                    </div>
                </ContentTemplate>
            </asp:UpdatePanel>
        </div>
    </form>
</body>
</html>
