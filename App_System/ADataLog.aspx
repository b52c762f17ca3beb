<%@ Page Language="C#" AutoEventWireup="true" Inherits="ADataLog" %>
<%@ Register Src="~/UserControl/iERPUtilityBar.ascx" TagPrefix="uc" TagName="iERPUtilityBar" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Alarm Log</title>
    <script type="text/javascript" src="../Scripts/iERP.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
        <ajax:ToolkitScriptManager ID="ToolkitScriptManager1" runat="server" />
        <uc:iERPUtilityBar ID="iERPUtilityBar1" runat="server" ValidateLogin="true" />
        <asp:HiddenField ID="hdnUserName" runat="server" />
        <asp:HiddenField ID="hdnUserId" runat="server" />
        <asp:HiddenField ID="hdnCompanyName" runat="server" />
        <asp:HiddenField ID="hdnBusinessUnitId" runat="server" />
        <asp:HiddenField ID="hdnBranchId" runat="server" />
        <asp:HiddenField ID="hdnLoginComments" runat="server" />
        <asp:HiddenField ID="hdnRecordKeyId" runat="server" />
        <asp:HiddenField ID="hdnRecordKeys" runat="server" />
        <asp:HiddenField ID="hdnGRowCount" runat="server" />
        <asp:HiddenField ID="hdnRecordIds" runat="server" />
        <asp:Button ID="btnUnload" runat="server" OnClick="btnUnload_Click" style="display:none" />
        <div id="divMainBody" runat="server" class="MainBody">
            <asp:UpdatePanel ID="uplChildBody" runat="server">
                <ContentTemplate>
                    <table class="Search">
                        <tr>
                            <td class="Caption">Instrument</td>
                            <td><asp:DropDownList ID="cmbInstrument" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbInstrument_SelectedIndexChanged" /></td>
                            <td class="Caption">From</td>
                            <td><asp:TextBox ID="txtFromDate" runat="server" Width="90px" />
                                <img id="imgCal1" runat="server" src="~/Images/Calendar.png" alt="Calendar" />
                                <ajax:CalendarExtender ID="cal1" runat="server" TargetControlID="txtFromDate" PopupButtonID="imgCal1" Format="dd-MMM-yyyy" />
                                <asp:DropDownList ID="cmbFromHours" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem></asp:DropDownList> : <asp:DropDownList ID="cmbFromMins" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem><asp:ListItem>24</asp:ListItem><asp:ListItem>25</asp:ListItem><asp:ListItem>26</asp:ListItem><asp:ListItem>27</asp:ListItem><asp:ListItem>28</asp:ListItem><asp:ListItem>29</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>31</asp:ListItem><asp:ListItem>32</asp:ListItem><asp:ListItem>33</asp:ListItem><asp:ListItem>34</asp:ListItem><asp:ListItem>35</asp:ListItem><asp:ListItem>36</asp:ListItem><asp:ListItem>37</asp:ListItem><asp:ListItem>38</asp:ListItem><asp:ListItem>39</asp:ListItem><asp:ListItem>40</asp:ListItem><asp:ListItem>41</asp:ListItem><asp:ListItem>42</asp:ListItem><asp:ListItem>43</asp:ListItem><asp:ListItem>44</asp:ListItem><asp:ListItem>45</asp:ListItem><asp:ListItem>46</asp:ListItem><asp:ListItem>47</asp:ListItem><asp:ListItem>48</asp:ListItem><asp:ListItem>49</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>51</asp:ListItem><asp:ListItem>52</asp:ListItem><asp:ListItem>53</asp:ListItem><asp:ListItem>54</asp:ListItem><asp:ListItem>55</asp:ListItem><asp:ListItem>56</asp:ListItem><asp:ListItem>57</asp:ListItem><asp:ListItem>58</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList></td>
                            <td class="Caption">To</td>
                            <td><asp:TextBox ID="txtToDate" runat="server" Width="90px" />
                                <img id="imgCal2" runat="server" src="~/Images/Calendar.png" alt="Calendar" />
                                <ajax:CalendarExtender ID="cal2" runat="server" TargetControlID="txtToDate" PopupButtonID="imgCal2" Format="dd-MMM-yyyy" />
                                <asp:DropDownList ID="cmbToHours" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem></asp:DropDownList> : <asp:DropDownList ID="cmbToMins" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem><asp:ListItem>24</asp:ListItem><asp:ListItem>25</asp:ListItem><asp:ListItem>26</asp:ListItem><asp:ListItem>27</asp:ListItem><asp:ListItem>28</asp:ListItem><asp:ListItem>29</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>31</asp:ListItem><asp:ListItem>32</asp:ListItem><asp:ListItem>33</asp:ListItem><asp:ListItem>34</asp:ListItem><asp:ListItem>35</asp:ListItem><asp:ListItem>36</asp:ListItem><asp:ListItem>37</asp:ListItem><asp:ListItem>38</asp:ListItem><asp:ListItem>39</asp:ListItem><asp:ListItem>40</asp:ListItem><asp:ListItem>41</asp:ListItem><asp:ListItem>42</asp:ListItem><asp:ListItem>43</asp:ListItem><asp:ListItem>44</asp:ListItem><asp:ListItem>45</asp:ListItem><asp:ListItem>46</asp:ListItem><asp:ListItem>47</asp:ListItem><asp:ListItem>48</asp:ListItem><asp:ListItem>49</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>51</asp:ListItem><asp:ListItem>52</asp:ListItem><asp:ListItem>53</asp:ListItem><asp:ListItem>54</asp:ListItem><asp:ListItem>55</asp:ListItem><asp:ListItem>56</asp:ListItem><asp:ListItem>57</asp:ListItem><asp:ListItem>58</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList></td>
                            <td><asp:ImageButton ID="ibtFind" runat="server" ImageUrl="~/ToolBarIcon/CALVIVIOButtonFind.png" ToolTip="Find" AlternateText="Find" OnClick="ibtFind_Click" />
                                <asp:ImageButton ID="ibtSave" runat="server" ImageUrl="~/ToolBarIcon/CALVIVIOButtonSave.png" ToolTip="Follow Up the alarms last saved" AlternateText="Follow Up" OnClick="ibtSave_Click" /></td>
                        </tr>
                    </table>
                    <asp:Panel ID="PanelSearchEntry" runat="server">
                        <asp:GridView ID="GVSearch" runat="server" CssClass="Grid" AutoGenerateColumns="false" AllowPaging="true" AllowSorting="true"
                            OnPageIndexChanging="ChangePage" OnRowDataBound="ItemDataBound" OnSorting="SearchSortRecords">
                            <Columns>
                                <asp:TemplateField><ItemTemplate> <asp:CheckBox ID="chkRecordId" runat="server" /></ItemTemplate></asp:TemplateField>
                                <asp:BoundField DataField="EquipmentMasterAlarmAuditTrailId" ItemStyle-CssClass="hiddencol" HeaderStyle-CssClass="hiddencol" />
                                <asp:BoundField DataField="EquipmentName" HeaderText="Instrument" SortExpression="EquipmentName" />
                                <asp:BoundField DataField="AlarmLogDateTime" HeaderText="Date Time" SortExpression="AlarmLogDateTime" />
                                <asp:BoundField DataField="AlarmEvent" HeaderText="Alarm" SortExpression="AlarmEvent" />
                                <asp:BoundField DataField="AlarmStatus" HeaderText="Status" SortExpression="AlarmStatus" />
                                <asp:BoundField DataField="UserName" HeaderText="Acknowledged By" SortExpression="UserName" />
                                <asp:BoundField DataField="AcknowledgedOn" HeaderText="Acknowledged On" DataFormatString="{0:dd-MM-yyyy HH:mm}" SortExpression="AcknowledgedOn" />
                                <asp:BoundField DataField="Comments" HeaderText="Comments" />
                            </Columns>
                        </asp:GridView>
                    </asp:Panel>
                    <div class="Paging">Records: <asp:Label ID="lblreccount" runat="server" /> &nbsp; Rows per page: <asp:TextBox ID="txtGridPageSize" runat="server" Width="30px" /></div>
                </ContentTemplate>
            </asp:UpdatePanel>
        </div>
    </form>
</body>
</html>
