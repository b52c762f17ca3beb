<%@ Page Language="C#" AutoEventWireup="true" Inherits="BusinessUnitMaster" %>
<%@ Register Src="~/UserControl/iERPToolBar.ascx" TagPrefix="uc" TagName="iERPToolBar" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Comm. Group</title>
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
        <div id="divMainBody" runat="server" class="MainBody">
            <div id="divChildBody" runat="server">
                <asp:HiddenField ID="hdnActivationKey" runat="server" />
                <table>
                    <tr>
                        <td class="Caption">Comm. Group</td>
                        <td><asp:TextBox ID="txtBusinessUnitName" runat="server" MaxLength="100" CssClass="TextBox" /> <asp:Label ID="lblBusinessUnitCode" runat="server" /></td>
                    </tr>
                    <tr>
                        <td class="Caption">Activation Key</td>
                        <td><asp:TextBox ID="txtActivationKey" runat="server" /></td>
                    </tr>
                    <tr id="trSoftKey" runat="server">
                        <td class="Caption">Soft Key</td>
                        <td><asp:Label ID="lblSoftKey" runat="server" /></td>
                    </tr>
                    <tr>
                        <td class="Caption">Activation Status</td>
                        <td><asp:Label ID="lblActivationStatus" runat="server" /></td>
                    </tr>
                </table>
            </div>
        </div>
        <asp:Timer ID="tmrWait" runat="server" Enabled="false" Interval="5000" OnTick="tmrWait_Tick" />
        <asp:Panel ID="pnlProgress" runat="server" CssClass="Popup" style="display:none">Please wait: the activation key is being checked...</asp:Panel>
        <ajax:ModalPopupExtender ID="modalProgress" runat="server" PopupControlID="pnlProgress" />
    </form>
</body>
</html>
