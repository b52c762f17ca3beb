<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReportViewer" %>
<%@ Register Assembly="CrystalDecisions" Namespace="CrystalDecisions.Web" TagPrefix="CR" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Report</title>
</head>
<body>
    <form id="Form1" runat="server">
        <asp:Label ID="lblloading" runat="server" />
        <asp:HiddenField ID="hdnDSPrint" runat="server" />
        <asp:HiddenField ID="hdnUserId" runat="server" />
        <asp:HiddenField ID="hdnBusinessUnitId" runat="server" />
        <asp:HiddenField ID="hdnBranchId" runat="server" />
        <asp:HiddenField ID="hdnCompanyName" runat="server" />
        <asp:HiddenField ID="hdnUserName" runat="server" />
        <asp:HiddenField ID="hdnReportDisplayDateTime" runat="server" />
        <asp:HiddenField ID="hdnHeaderNote" runat="server" />
        <asp:HiddenField ID="hdnFooterNote" runat="server" />
        <asp:HiddenField ID="hdnCO2HideValues" runat="server" />
        <asp:HiddenField ID="hdnReportId" runat="server" />
        <asp:HiddenField ID="hdnReportFilter" runat="server" />
        <asp:HiddenField ID="hdnFromDate" runat="server" />
        <asp:HiddenField ID="hdnToDate" runat="server" />
        <asp:HiddenField ID="hdnRecordKeys" runat="server" />
        <asp:HiddenField ID="hdnReportColumnQuery" runat="server" />
        <asp:HiddenField ID="hdnSearchValue" runat="server" />
        <asp:HiddenField ID="hdnPRINTERNAME" runat="server" />
        <asp:HiddenField ID="hdnPAPERSIZE" runat="server" />
        <asp:HiddenField ID="hdnORIENTATION" runat="server" />
        <asp:HiddenField ID="hdnNOCOPIES" runat="server" />
        <asp:HiddenField ID="hdnCOLLATE" runat="server" />
        <asp:HiddenField ID="hdnPRINTMODE" runat="server" />
        <asp:HiddenField ID="hdnPRINTOUTPUT" runat="server" />
        <asp:HiddenField ID="hdnUserIds" runat="server" />
        <table id="tdlReport" runat="server" width="100%">
            <tr><td><CR:CrystalReportViewer ID="iERPReportViewer" runat="server" /></td></tr>
        </table>
        <CR:CrystalReportSource ID="iERPReportSource" runat="server" />
    </form>
</body>
</html>
