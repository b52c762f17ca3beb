<%@ Page Language="C#" AutoEventWireup="true" Inherits="CompanyMaster" %>
<%@ Register Src="~/UserControl/iERPUtilityBar.ascx" TagPrefix="uc" TagName="iERPUtilityBar" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Company Details</title>
    <script type="text/javascript" src="../Scripts/iERP.js"></script>
</head>
<body>
    <form id="Form1" runat="server" enctype="multipart/form-data">
        <ajax:ToolkitScriptManager ID="ToolkitScriptManager1" runat="server" />
        <div id="divHeader" runat="server"><uc:iERPUtilityBar ID="iERPUtilityBar1" runat="server" /></div>
        <asp:HiddenField ID="hdnRecordKeyId" runat="server" />
        <asp:HiddenField ID="hdnRecordIds" runat="server" />
        <asp:HiddenField ID="hdnUserId" runat="server" />
        <asp:HiddenField ID="hdnBusinessUnitId" runat="server" />
        <asp:HiddenField ID="hdnBranchId" runat="server" />
        <asp:HiddenField ID="hdnAttachFileValue" runat="server" />
        <asp:HiddenField ID="hdnAttachPostedFile" runat="server" />
        <asp:HiddenField ID="hdnImagePath_1x1" runat="server" />
        <asp:HiddenField ID="hdnImagePath_1x8" runat="server" />
        <asp:HiddenField ID="hdnImagePath" runat="server" />
        <div id="divMainBody" runat="server" class="MainBody">
            <asp:UpdatePanel ID="uplChildBody" runat="server">
                <ContentTemplate>
                    <div id="divChildBody" runat="server">
                        <asp:Panel ID="Panel1" runat="server">
                            <table>
                                <tr><td class="Caption">Company Name</td><td><asp:TextBox ID="txtCompanyName" runat="server" CssClass="TextBox" MaxLength="200" /></td></tr>
                                <tr><td class="Caption">Address</td><td><asp:TextBox ID="txtAddress" runat="server" TextMode="MultiLine" Rows="4" CssClass="TextBox" /></td></tr>
                                <tr><td class="Caption">System Implemented</td><td>
                                    <asp:TextBox ID="txtDate" runat="server" CssClass="TextBox" />
                                    <img id="imgCal1" runat="server" src="~/Images/Calendar.png" alt="Calendar" />
                                    <ajax:CalendarExtender ID="cal1" runat="server" TargetControlID="txtDate" PopupButtonID="imgCal1" Format="dd-MMM-yyyy" />
                                </td></tr>
                                <tr><td class="Caption">Logo (1x1)</td><td>
                                    <asp:Image ID="imgImagePath_1x1" runat="server" AlternateText="Logo" /><br />
                                    <asp:Button ID="btnImageLogo1x1Add" runat="server" Text="Add" OnClientClick="return showdivImg('1');" />
                                    <asp:Button ID="btnImageLogo1x1Clear" runat="server" Text="Clear" OnClick="btnImageLogo1x1Clear_Click" />
                                </td></tr>
                            </table>
                        </asp:Panel>
                    </div>
                </ContentTemplate>
            </asp:UpdatePanel>
        </div>
        <div id="divImg" runat="server" class="Popup" style="display:none">
            <asp:Panel ID="pnlImg" runat="server">
                <input type="hidden" id="CTId" runat="server" />
                <input type="hidden" id="TType" runat="server" />
                <table>
                    <tr><td class="Caption">Caption</td><td><asp:TextBox ID="txtFileCaption" runat="server" CssClass="TextBox" /></td></tr>
                    <tr><td class="Caption">Image</td><td><input type="file" id="ImgTL" runat="server" /></td></tr>
                    <tr><td colspan="2"><span id="lblImgMsg" runat="server"></span></td></tr>
                    <tr><td></td><td>
                        <asp:ImageButton ID="ImgOk" runat="server" ImageUrl="~/ToolBarIcon/CALVIVIOButtonSave.png" AlternateText="Ok" OnClick="ImgOk_Click" />
                        <asp:ImageButton ID="ImgClose" runat="server" ImageUrl="~/ToolBarIcon/CALVIVIOButtonExit.png" AlternateText="Close" OnClick="ImgClose_Click" />
                    </td></tr>
                </table>
            </asp:Panel>
        </div>
    </form>
</body>
</html>
