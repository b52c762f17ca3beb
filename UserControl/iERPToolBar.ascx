<%@ Control Language="C#" AutoEventWireup="true" Inherits="iERPToolBar" %>
<asp:HiddenField ID="hdnPageAction" runat="server" />
<asp:HiddenField ID="hdnRecordKeys" runat="server" />
<asp:HiddenField ID="hdnRecordRows" runat="server" />
<asp:HiddenField ID="hdnScreenheight" runat="server" Value="0" />
<asp:HiddenField ID="hdnSearchComboValue" runat="server" Value="0" />
<asp:HiddenField ID="hdnSearchGridPageNo" runat="server" Value="0" />
<asp:HiddenField ID="hdnSearchName" runat="server" />
<asp:HiddenField ID="hdnSearchDelete" runat="server" />
<asp:HiddenField ID="hdnSearchKey" runat="server" />
<asp:HiddenField ID="hdnSearchQuery" runat="server" />
<asp:HiddenField ID="hdnSearchPara" runat="server" />
<asp:HiddenField ID="hdnSearchTextValue" runat="server" />
<asp:HiddenField ID="hdnSearchcmbSearchValue" runat="server" />
<asp:HiddenField ID="hdnSearchcmbValue" runat="server" />
<asp:HiddenField ID="hdnSearchdllValue" runat="server" />
<asp:HiddenField ID="hdnSearchValue" runat="server" />
<asp:HiddenField ID="hdnAddClick" runat="server" />
<asp:HiddenField ID="hdnAttachId" runat="server" />
<asp:HiddenField ID="hdnAttachFlag" runat="server" />
<asp:HiddenField ID="hdnreportQuery" runat="server" />
<asp:HiddenField ID="hdnreportPara" runat="server" />
<asp:HiddenField ID="hdnreportFrom" runat="server" />
<asp:HiddenField ID="hdnreportColumnQuery" runat="server" />
<asp:HiddenField ID="hdnValidateLoginName" runat="server" />
<asp:HiddenField ID="hdnLoginPassword" runat="server" />
<table id="tblToolBar" class="ToolBar">
    <tr>
        <td class="ToolBarCaption"><asp:Label ID="lblCaption" runat="server" CssClass="Caption" /> <asp:Label ID="lblMode" runat="server" /> <asp:Label ID="lblloading" runat="server" /></td>
        <td id="tclAdd" runat="server"><asp:ImageButton ID="ibtAdd" runat="server" AlternateText="Add" ToolTip="Add" OnClick="ibtAdd_Click" /></td>
        <td id="tclEdit" runat="server"><asp:ImageButton ID="ibtEdit" runat="server" AlternateText="Edit" ToolTip="Edit" OnClick="ibtEdit_Click" /></td>
        <td id="tclSave" runat="server"><asp:ImageButton ID="ibtSave" runat="server" AlternateText="Save" ToolTip="Save" OnClick="ibtSave_Click" /></td>
        <td id="tclDelete" runat="server"><asp:ImageButton ID="ibtDelete" runat="server" AlternateText="Delete" ToolTip="Delete" OnClick="ibtDelete_Click" /></td>
        <td id="tclAttach" runat="server"><asp:ImageButton ID="ibtAttach" runat="server" AlternateText="Attach" ToolTip="Attach" OnClick="ibtAttach_Click" /></td>
        <td id="tclFind" runat="server"><asp:ImageButton ID="ibtFind" runat="server" AlternateText="Find" ToolTip="Find" OnClick="ibtFind_Click" /></td>
        <td id="tclRefresh" runat="server"><asp:ImageButton ID="ibtRefresh" runat="server" AlternateText="Refresh" ToolTip="Refresh" OnClick="ibtRefresh_Click" /></td>
        <td id="tclPrint" runat="server"><asp:ImageButton ID="ibtPrint" runat="server" AlternateText="Print" ToolTip="Print" OnClick="ibtPrint_Click" /></td>
        <td id="tclHelp" runat="server"><asp:ImageButton ID="ibtHelp" runat="server" AlternateText="Help" ToolTip="Help" OnClick="ibtHelp_Click" /></td>
        <td id="tclExit" runat="server"><asp:ImageButton ID="ibtExit" runat="server" AlternateText="Exit" ToolTip="Exit" OnClick="ibtExit_Click" /></td>
    </tr>
</table>
<div id="divSearch" runat="server" class="Search">
    <asp:Panel ID="pnlDate" runat="server" Visible="false">
        From <asp:TextBox ID="txtFromDate" runat="server" Width="90" /> To <asp:TextBox ID="txtToDate" runat="server" Width="90" />
    </asp:Panel>
    <asp:DropDownList ID="cmbSearch" runat="server" onchange="SearchOption(this);" />
    <asp:TextBox ID="txtSearch" runat="server" />
    Rows <asp:TextBox ID="txtGridPageSize" runat="server" Width="30" MaxLength="3" />
    Records <asp:Label ID="lblRecCount" runat="server" Text="0" />
    <asp:Panel ID="PanelSearchEntry" runat="server" ScrollBars="Auto">
        <asp:GridView ID="GVSearch" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowSorting="true" CssClass="Grid"
            OnPageIndexChanging="SearchChangePage" OnSorting="SearchSortRecords" OnRowDataBound="SearchRowDataBound">
            <Columns>
                <asp:TemplateField ItemStyle-Width="3%">
                    <ItemTemplate> <asp:CheckBox ID="chkRecordId" runat="server" onclick="CheckRecord(this);" /></ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
    </asp:Panel>
    <asp:Button ID="btnDblclickRow" runat="server" OnClick="btnDblclickRow_Click" style="display:none" />
</div>
<div id="divAttach" class="Popup" style="display:none">
    <div class="Caption">Attachments <a href="#" onclick="return HidePopup('divAttach');">Close</a></div>
    <asp:Panel ID="PanelAttachDocument" runat="server" CssClass="PopupBody">
        <asp:GridView ID="GVAttach" runat="server" AutoGenerateColumns="false" CssClass="Grid">
            <Columns>
                <asp:TemplateField><ItemTemplate> <asp:CheckBox ID="chkAttachId" runat="server" /></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="AttachId" HeaderText="Id" />
                <asp:HyperLinkField DataTextField="FileCaption" HeaderText="Document" DataNavigateUrlFields="FileName" DataNavigateUrlFormatString="~/UploadDocuments/{0}" Target="_blank" />
                <asp:TemplateField HeaderText="File"><ItemTemplate> <asp:Label ID="lblFileName" runat="server" Text='<%# Eval("FileName") %>' /></ItemTemplate></asp:TemplateField>
            </Columns>
        </asp:GridView>
    </asp:Panel>
    File <input type="file" id="ImgTL" runat="server" onchange="PopPnlAttach();" />
    <asp:TextBox ID="txtFileCaption" runat="server" />
    <asp:Button ID="btnAttachSave" runat="server" Text="Upload" OnClick="btnAttachSave_Click" />
    <asp:Button ID="btnAttachDelete" runat="server" Text="Delete" OnClick="btnAttachDelete_Click" />
    <asp:Button ID="btnAttachReset" runat="server" Text="Reset" OnClick="btnAttachReset_Click" />
</div>
<div id="divPrint" class="Popup" style="display:none">
    <div class="Caption">Print <a href="#" onclick="return HidePopup('divPrint');">Close</a></div>
    <asp:ListBox ID="lbxReports" runat="server" AutoPostBack="true" OnSelectedIndexChanged="lbxReports_SelectedIndexChanged" Rows="5" Width="300" />
    <div>Size <asp:Label ID="lblReportSize" runat="server" /> <asp:Label ID="lblReportOrientation" runat="server" /></div>
    <asp:Panel ID="pnlPrintOption" runat="server">
        Printer <asp:DropDownList ID="cmbPrinters" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbPrinters_SelectedIndexChanged" />
        Paper <asp:DropDownList ID="cmbPageSize" runat="server" />
        <asp:RadioButtonList ID="rltOrientation" runat="server" RepeatDirection="Horizontal">
            <asp:ListItem Value="0" Text="Portrait" Selected="True" /><asp:ListItem Value="1" Text="Landscape" />
        </asp:RadioButtonList>
        Copies <asp:TextBox ID="txtNoOfCopies" runat="server" Text="1" Width="30" />
        <asp:CheckBox ID="chkCollate" runat="server" Text="Collate" /> <asp:CheckBox ID="chkPrintMode" runat="server" Text="Print" />
    </asp:Panel>
    <div>
        <asp:RadioButton ID="rbtPDF" runat="server" GroupName="PrintOutput" Text="PDF" Checked="true" />
        <asp:RadioButton ID="rbtDOC" runat="server" GroupName="PrintOutput" Text="DOC" />
        <asp:RadioButton ID="rbtXLS" runat="server" GroupName="PrintOutput" Text="XLS" />
        <asp:RadioButton ID="rbtRPT" runat="server" GroupName="PrintOutput" Text="Viewer" />
        <asp:Button ID="btnPrintReport" runat="server" Text="Print" OnClick="btnPrintReport_Click" />
    </div>
</div>
<div id="divLogin" class="Popup" style="display:none">
    <div class="Caption">Confirm with your login <a href="#" onclick="return HidePopup('divLogin');">Close</a></div>
    <div id="ErrorMsg" runat="server" visible="false" class="ErrorMsg"><asp:Label ID="lblError" runat="server" /></div>
    <table>
        <tr><td>Login Name</td><td><asp:TextBox ID="txtLoginName" runat="server" /></td></tr>
        <tr><td>Password</td><td><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></td></tr>
        <tr><td>Comments</td><td><asp:TextBox ID="txtComments" runat="server" TextMode="MultiLine" /></td></tr>
        <tr><td></td><td><asp:Button ID="btnLogin" runat="server" Text="Login" OnClick="btnLogin_Click" /></td></tr>
    </table>
</div>
