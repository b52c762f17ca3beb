<%@ Page Language="C#" AutoEventWireup="true" Inherits="ImportDataLog" %>
<%@ Register Src="~/UserControl/iERPToolBar.ascx" TagPrefix="uc" TagName="iERPToolBar" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Import Data Log</title>
    <script type="text/javascript" src="../Scripts/iERP.js"></script>
    <script type="text/javascript">
        function validateImport() {
            if (!/\.NEC$/i.test($id('ImpFU').value)) { alert('Please Select DataLog File Only...'); return false; }
            return true;
        }
        function ShowPnlProb() { ShowPopup('divProb'); }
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
        <asp:HiddenField ID="hdnEquipmentType" runat="server" />
        <asp:HiddenField ID="hdnLoginComments" runat="server" />
        <asp:HiddenField ID="hdnGRowCount" runat="server" Value="0" />
        <div id="divMainBody" runat="server" class="MainBody">
            <div id="divChildBody" runat="server">
                <table>
                    <tr><td class="Caption">Instrument</td><td><asp:TextBox ID="txtEquipmentName" runat="server" ReadOnly="true" CssClass="TextBox" /> <asp:ImageButton ID="imgbtnProb" runat="server" ImageUrl="~/Images/ListView.png" AlternateText="Probes" ToolTip="Probes" OnClick="imgbtnProb_Click" /></td></tr>
                    <tr><td class="Caption">Address (IP)</td><td><asp:TextBox ID="txtEquipmentId1" runat="server" ReadOnly="true" Width="35" /> . <asp:TextBox ID="txtEquipmentId2" runat="server" ReadOnly="true" Width="35" /> . <asp:TextBox ID="txtEquipmentId3" runat="server" ReadOnly="true" Width="35" /> . <asp:TextBox ID="txtEquipmentId4" runat="server" ReadOnly="true" Width="35" /></td></tr>
                    <tr><td class="Caption">Log Rate (min)</td><td><asp:TextBox ID="txtEquipmnetLogRate" runat="server" ReadOnly="true" Width="50" /></td></tr>
                    <tr><td class="Caption">Active Channels</td><td><asp:TextBox ID="txtActiveChannel" runat="server" ReadOnly="true" Width="50" /></td></tr>
                    <tr><td class="Caption">Status</td><td><asp:TextBox ID="txtStatus" runat="server" ReadOnly="true" /></td></tr>
                    <tr><td class="Caption">DataLog File (.NEC)</td><td><asp:FileUpload ID="ImpFU" runat="server" /> <asp:Button ID="BtnImport" runat="server" Text="Import" OnClick="BtnImport_Click" /></td></tr>
                </table>
            </div>
            Rows <asp:TextBox ID="txtGridPageSize" runat="server" Width="30" MaxLength="3" /> Records <asp:Label ID="lblreccount" runat="server" Text="0" />
            <asp:Panel ID="pnlGridDevice" runat="server" ScrollBars="Auto">
                <asp:GridView ID="GVDevice" runat="server" CssClass="Grid" AutoGenerateColumns="false" AllowPaging="true" OnPageIndexChanging="ChangePage" OnRowDataBound="ItemDataBound">
                    <Columns><asp:BoundField DataField="EquipmentMasterId" HeaderText="Id" /><asp:BoundField DataField="LogDateTime" HeaderText="Date Time" /><asp:BoundField DataField="SensorValue1" HeaderText="Ch 1" /><asp:BoundField DataField="SensorValue2" HeaderText="Ch 2" /><asp:BoundField DataField="SensorValue3" HeaderText="Ch 3" /><asp:BoundField DataField="SensorValue4" HeaderText="Ch 4" /><asp:BoundField DataField="SensorValue5" HeaderText="Ch 5" /><asp:BoundField DataField="SensorValue6" HeaderText="Ch 6" /><asp:BoundField DataField="SensorValue7" HeaderText="Ch 7" /><asp:BoundField DataField="SensorValue8" HeaderText="Ch 8" /><asp:BoundField DataField="SensorValue9" HeaderText="Ch 9" /><asp:BoundField DataField="SensorValue10" HeaderText="Ch 10" /><asp:BoundField DataField="SensorValue11" HeaderText="Ch 11" /><asp:BoundField DataField="SensorValue12" HeaderText="Ch 12" /><asp:BoundField DataField="SensorValue13" HeaderText="Ch 13" /><asp:BoundField DataField="SensorValue14" HeaderText="Ch 14" /><asp:BoundField DataField="SensorValue15" HeaderText="Ch 15" /><asp:BoundField DataField="SensorValue16" HeaderText="Ch 16" /></Columns>
                </asp:GridView>
            </asp:Panel>
        </div>
        <div id="divProb" class="Popup" style="display:none">
            <div class="Caption">Probes <a href="#" onclick="return HidePopup('divProb');">Close</a></div>
            <div class="PopupBody">
                <asp:GridView ID="GVProb" runat="server" CssClass="Grid" AutoGenerateColumns="false">
                    <Columns><asp:BoundField DataField="EquipmentMasterParameterNo" HeaderText="Channel" /><asp:BoundField DataField="ParameterName" HeaderText="Probe" /><asp:BoundField DataField="ParameterUnit" HeaderText="Unit" /><asp:BoundField DataField="ParameterLowerLimit" HeaderText="Lower Limit" /><asp:BoundField DataField="ParameterUpperLimit" HeaderText="Upper Limit" /></Columns>
                </asp:GridView>
            </div>
        </div>
        <asp:Timer ID="tmrDataLog" runat="server" Enabled="false" Interval="1000" OnTick="tmrDataLog_Tick" />
    </form>
</body>
</html>
