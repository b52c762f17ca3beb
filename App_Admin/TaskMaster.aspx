<%@ Page Language="C#" AutoEventWireup="true" Inherits="TaskMaster" %>
<%@ Register Src="~/UserControl/iERPToolBar.ascx" TagPrefix="uc" TagName="iERPToolBar" %>
<%@ Register Assembly="AjaxControlToolkit" Namespace="AjaxControlToolkit.HTMLEditor" TagPrefix="html" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Task Master</title>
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
        <asp:HiddenField ID="hdnUnitBranch" runat="server" />
        <asp:HiddenField ID="hdnTaskUserId" runat="server" />
        <div id="divMainBody" runat="server" class="MainBody">
            <div id="divChildBody" runat="server">
                <table>
                    <tr><td class="Caption">Task Name</td><td colspan="3"><asp:TextBox ID="txtTaskName" runat="server" MaxLength="100" CssClass="TextBox" /></td></tr>
                    <tr><td class="Caption">Start</td><td><asp:TextBox ID="txtTaskStartDate" runat="server" CssClass="TextBox" /></td>
                        <td><asp:TextBox ID="txtFromHour" runat="server" MaxLength="2" Width="25" onkeyup="jm_numbermask(this);" /> : <asp:TextBox ID="txtFromMinutes" runat="server" MaxLength="2" Width="25" onkeyup="jm_numbermask(this);" /></td></tr>
                    <tr><td class="Caption">End</td><td><asp:TextBox ID="txtTaskEndDate" runat="server" CssClass="TextBox" /></td>
                        <td><asp:TextBox ID="txtToHour" runat="server" MaxLength="2" Width="25" onkeyup="jm_numbermask(this);" /> : <asp:TextBox ID="txtToMinutes" runat="server" MaxLength="2" Width="25" onkeyup="jm_numbermask(this);" /></td></tr>
                    <tr><td class="Caption">Details</td><td colspan="3"><html:Editor ID="txtTaskDetails" runat="server" Width="500px" /></td></tr>
                </table>
                <asp:Panel ID="PanelUser" runat="server" GroupingText="Assigned Users">
                    <asp:GridView ID="GVUser" runat="server" AutoGenerateColumns="false" CssClass="Grid" AllowPaging="true" AllowSorting="true"
                        OnPageIndexChanging="ChangePage" OnSorting="SortRecords" OnRowDataBound="GVUserDataBound">
                        <Columns>
                            <asp:TemplateField><ItemTemplate> <asp:CheckBox ID="chkUser" runat="server" /></ItemTemplate></asp:TemplateField>
                            <asp:BoundField DataField="UserId" HeaderText="Id" SortExpression="UserId" />
                            <asp:BoundField DataField="UserName" HeaderText="User Name" SortExpression="UserName" />
                            <asp:BoundField DataField="LoginName" HeaderText="Login Name" />
                        </Columns>
                    </asp:GridView>
                </asp:Panel>
            </div>
        </div>
    </form>
</body>
</html>
