<%@ Page Language="C#" AutoEventWireup="true" Inherits="AppTOP" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title></title>
    <script type="text/javascript" src="../Scripts/iERP.js"></script>
</head>
<body class="TopBody">
    <form id="form1" runat="server">
        <ajax:ToolkitScriptManager ID="ToolkitScriptManager1" runat="server" />
        <asp:UpdatePanel ID="uplTop" runat="server">
            <ContentTemplate>
                <asp:Timer ID="Timer1" runat="server" Interval="60000" OnTick="Timer1_Tick" />
                <table class="TopBar">
                    <tr>
                        <td class="Company"><asp:Literal ID="litCompany" runat="server" /></td>
                        <td>Business Unit: <asp:Label ID="lblBUnit" runat="server" /><br />Department: <asp:Label ID="lblBranch" runat="server" /></td>
                        <td>User: <asp:Label ID="lbluname" runat="server" /><br /><asp:Label ID="lbldate" runat="server" /></td>
                        <td><img id="imgCommunication" runat="server" src="../Images/CommunicationRed.png" alt="" /> <asp:Label ID="lblRegisterInfo" runat="server" /></td>
                        <td class="Links">
                            <a href="AppDetail.aspx" target="Details">Home</a> |
                            <a href="../App_Admin/ChangePassword.aspx" target="Details">Change Password</a> |
                            <a href="../LogOut.aspx" target="_top" onclick="top.iERPLogOut = true;">Log Out</a>
                        </td>
                    </tr>
                </table>
                <asp:HiddenField ID="hdnUserName" runat="server" />
                <asp:HiddenField ID="HdnMemberName" runat="server" />
                <asp:HiddenField ID="HdnMemberId" runat="server" />
                <asp:HiddenField ID="HdnGroupId" runat="server" />
                <asp:HiddenField ID="HdnBusinessUnitId" runat="server" />
                <asp:HiddenField ID="HdnBranchId" runat="server" />
                <asp:HiddenField ID="HdnColorTheme" runat="server" />
                <asp:HiddenField ID="hdnReportDocument" runat="server" />
                <asp:HiddenField ID="hdnMenuName" runat="server" />
                <asp:HiddenField ID="hdnEquipmentMasterId" runat="server" />
                <asp:HiddenField ID="hdnDefaultPage" runat="server" />
                <asp:HiddenField ID="hdnGATempData" runat="server" />
                <asp:HiddenField ID="hdnRegistrationInfo" runat="server" />
                <asp:HiddenField ID="hdnReportOption" runat="server" />
                <asp:HiddenField ID="hdnFLanguageId" runat="server" />
                <asp:HiddenField ID="hdnWEBSERVICE" runat="server" />
                <asp:HiddenField ID="hdnGRNQCDIRECT" runat="server" />
                <asp:HiddenField ID="hdnCLASS2NEW" runat="server" />
                <asp:HiddenField ID="hdnWODESIGNER" runat="server" />
                <asp:HiddenField ID="hdnSALESCONSIGNEE" runat="server" />
                <asp:HiddenField ID="hdnSALESPAYSCHEDULE" runat="server" />
                <asp:HiddenField ID="hdnPURCHASECONSIGNEE" runat="server" />
                <asp:HiddenField ID="hdnPURCHASEPAYSCHEDULE" runat="server" />
                <asp:HiddenField ID="hdnAGENT" runat="server" />
                <asp:HiddenField ID="hdnSALESMAN" runat="server" />
                <asp:HiddenField ID="hdnTRANSPORTER" runat="server" />
                <asp:HiddenField ID="hdnEXCISE" runat="server" />
                <asp:HiddenField ID="hdnNEGATIVESTOCK" runat="server" />
                <asp:HiddenField ID="hdnNEGATIVEPROMPT" runat="server" />
                <asp:HiddenField ID="hdnREPORTOUTPUT" runat="server" />
                <asp:HiddenField ID="hdnMONTHFROM" runat="server" />
                <asp:HiddenField ID="hdnMONTHTO" runat="server" />
                <asp:HiddenField ID="hdnintTmrCounter" runat="server" />
                <asp:HiddenField ID="hdnGVEquipmentDiagnosisTempData" runat="server" />
                <asp:HiddenField ID="hdnGVSYSTEMDIAGNOSISTempData" runat="server" />
                <asp:HiddenField ID="hdnNoofCh" runat="server" />
                <asp:HiddenField ID="hdnChannelStr" runat="server" />
                <asp:HiddenField ID="hdnChannelNameStr" runat="server" />
                <asp:HiddenField ID="hdnEquipmentNm" runat="server" />
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
