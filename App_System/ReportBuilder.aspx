<%@ Page Language="C#" AutoEventWireup="true" Inherits="ReportBuilder" %>
<%@ Register Src="~/UserControl/iERPPrintBar.ascx" TagPrefix="uc" TagName="iERPPrintBar" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Reports</title>
    <script type="text/javascript" src="../Scripts/iERP.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
        <ajax:ToolkitScriptManager ID="ToolkitScriptManager1" runat="server" />
        <uc:iERPPrintBar ID="iERPPrintBar1" runat="server" />
        <asp:HiddenField ID="hdnUserId" runat="server" />
        <asp:HiddenField ID="hdnBusinessUnitId" runat="server" />
        <asp:HiddenField ID="hdnBranchId" runat="server" />
        <asp:HiddenField ID="hdnReportFrom" runat="server" />
        <asp:HiddenField ID="hdnReportQuery" runat="server" />
        <asp:HiddenField ID="hdnReportPara" runat="server" />
        <asp:HiddenField ID="hdnReportFields" runat="server" />
        <asp:HiddenField ID="hdnReportCode" runat="server" />
        <asp:HiddenField ID="hdnRecordKey" runat="server" />
        <asp:HiddenField ID="hdnBusinessUnitIds" runat="server" />
        <asp:HiddenField ID="hdnBranchIds" runat="server" />
        <asp:HiddenField ID="hdnBookIds" runat="server" />
        <asp:HiddenField ID="hdnBusinessUnitName" runat="server" />
        <asp:HiddenField ID="hdnBranchName" runat="server" />
        <asp:HiddenField ID="hdnBookName" runat="server" />
        <asp:HiddenField ID="hdnReportAddonFields" runat="server" />
        <asp:Button ID="btnUnload" runat="server" OnClick="btnUnload_Click" style="display:none" />
        <div class="MainBody">
            <span class="Caption">Format</span>
            <asp:DropDownList ID="cmbReports" runat="server" AutoPostBack="true" OnSelectedIndexChanged="cmbReports_SelectedIndexChanged" />
            <div id="divReportOption" runat="server" visible="false">
                <table>
                    <tr><td class="Caption">Paper</td><td><asp:Label ID="lblReportSize" runat="server" /> <asp:Label ID="lblReportOrientation" runat="server" /></td></tr>
                    <tr><td class="Caption">From</td><td><asp:TextBox ID="txtFromDate" runat="server" Width="90" />
                        <ajax:CalendarExtender ID="calFrom" runat="server" TargetControlID="txtFromDate" Format="dd-MMM-yyyy" />
                        <asp:DropDownList ID="cmbFromHours" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem></asp:DropDownList>:<asp:DropDownList ID="cmbFromMins" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem><asp:ListItem>24</asp:ListItem><asp:ListItem>25</asp:ListItem><asp:ListItem>26</asp:ListItem><asp:ListItem>27</asp:ListItem><asp:ListItem>28</asp:ListItem><asp:ListItem>29</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>31</asp:ListItem><asp:ListItem>32</asp:ListItem><asp:ListItem>33</asp:ListItem><asp:ListItem>34</asp:ListItem><asp:ListItem>35</asp:ListItem><asp:ListItem>36</asp:ListItem><asp:ListItem>37</asp:ListItem><asp:ListItem>38</asp:ListItem><asp:ListItem>39</asp:ListItem><asp:ListItem>40</asp:ListItem><asp:ListItem>41</asp:ListItem><asp:ListItem>42</asp:ListItem><asp:ListItem>43</asp:ListItem><asp:ListItem>44</asp:ListItem><asp:ListItem>45</asp:ListItem><asp:ListItem>46</asp:ListItem><asp:ListItem>47</asp:ListItem><asp:ListItem>48</asp:ListItem><asp:ListItem>49</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>51</asp:ListItem><asp:ListItem>52</asp:ListItem><asp:ListItem>53</asp:ListItem><asp:ListItem>54</asp:ListItem><asp:ListItem>55</asp:ListItem><asp:ListItem>56</asp:ListItem><asp:ListItem>57</asp:ListItem><asp:ListItem>58</asp:ListItem><asp:ListItem>59</asp:ListItem></asp:DropDownList></td></tr>
                    <tr><td class="Caption">To</td><td><asp:TextBox ID="txtToDate" runat="server" Width="90" />
                        <ajax:CalendarExtender ID="calTo" runat="server" TargetControlID="txtToDate" Format="dd-MMM-yyyy" />
                        <asp:DropDownList ID="cmbToHours" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem Selected="True">23</asp:ListItem></asp:DropDownList>:<asp:DropDownList ID="cmbToMins" runat="server"><asp:ListItem>00</asp:ListItem><asp:ListItem>01</asp:ListItem><asp:ListItem>02</asp:ListItem><asp:ListItem>03</asp:ListItem><asp:ListItem>04</asp:ListItem><asp:ListItem>05</asp:ListItem><asp:ListItem>06</asp:ListItem><asp:ListItem>07</asp:ListItem><asp:ListItem>08</asp:ListItem><asp:ListItem>09</asp:ListItem><asp:ListItem>10</asp:ListItem><asp:ListItem>11</asp:ListItem><asp:ListItem>12</asp:ListItem><asp:ListItem>13</asp:ListItem><asp:ListItem>14</asp:ListItem><asp:ListItem>15</asp:ListItem><asp:ListItem>16</asp:ListItem><asp:ListItem>17</asp:ListItem><asp:ListItem>18</asp:ListItem><asp:ListItem>19</asp:ListItem><asp:ListItem>20</asp:ListItem><asp:ListItem>21</asp:ListItem><asp:ListItem>22</asp:ListItem><asp:ListItem>23</asp:ListItem><asp:ListItem>24</asp:ListItem><asp:ListItem>25</asp:ListItem><asp:ListItem>26</asp:ListItem><asp:ListItem>27</asp:ListItem><asp:ListItem>28</asp:ListItem><asp:ListItem>29</asp:ListItem><asp:ListItem>30</asp:ListItem><asp:ListItem>31</asp:ListItem><asp:ListItem>32</asp:ListItem><asp:ListItem>33</asp:ListItem><asp:ListItem>34</asp:ListItem><asp:ListItem>35</asp:ListItem><asp:ListItem>36</asp:ListItem><asp:ListItem>37</asp:ListItem><asp:ListItem>38</asp:ListItem><asp:ListItem>39</asp:ListItem><asp:ListItem>40</asp:ListItem><asp:ListItem>41</asp:ListItem><asp:ListItem>42</asp:ListItem><asp:ListItem>43</asp:ListItem><asp:ListItem>44</asp:ListItem><asp:ListItem>45</asp:ListItem><asp:ListItem>46</asp:ListItem><asp:ListItem>47</asp:ListItem><asp:ListItem>48</asp:ListItem><asp:ListItem>49</asp:ListItem><asp:ListItem>50</asp:ListItem><asp:ListItem>51</asp:ListItem><asp:ListItem>52</asp:ListItem><asp:ListItem>53</asp:ListItem><asp:ListItem>54</asp:ListItem><asp:ListItem>55</asp:ListItem><asp:ListItem>56</asp:ListItem><asp:ListItem>57</asp:ListItem><asp:ListItem>58</asp:ListItem><asp:ListItem Selected="True">59</asp:ListItem></asp:DropDownList></td></tr>
                    <tr><td class="Caption"><asp:Label ID="lblUser" runat="server" /></td><td><asp:ListBox ID="lstLoginName" runat="server" SelectionMode="Multiple" Rows="5" Width="250" /></td></tr>
                </table>
                <asp:Panel ID="pnlEquipment" runat="server" Visible="false">
                    <span class="Caption">Instruments</span> <asp:ListBox ID="lstEquipmentName" runat="server" SelectionMode="Multiple" Rows="5" Width="250" />
                </asp:Panel>
                <asp:Panel ID="pnlFilterParameter" runat="server">
                    <asp:Label ID="lblFilterParameter" runat="server" CssClass="Caption" Text="Activity" /> <asp:TextBox ID="txtFilterParameter" runat="server" CssClass="TextBox" />
                </asp:Panel>
                <asp:Panel ID="PnlFilterSubject" runat="server">
                    <asp:Label ID="lblFilterSubject" runat="server" CssClass="Caption" /> <asp:TextBox ID="txtFilterSubject" runat="server" CssClass="TextBox" />
                </asp:Panel>
                <asp:Panel ID="PnlFilterToAddress" runat="server">
                    <asp:Label ID="lblFilterToAddress" runat="server" CssClass="Caption" /> <asp:TextBox ID="txtFilterToAddress" runat="server" CssClass="TextBox" />
                </asp:Panel>
                <asp:Panel ID="pnlEmailStatus" runat="server">
                    <asp:RadioButtonList ID="rdEmailStatus" runat="server" RepeatDirection="Horizontal">
                        <asp:ListItem Value="2" Selected="True">All</asp:ListItem><asp:ListItem Value="0">Queued</asp:ListItem><asp:ListItem Value="1">Sent</asp:ListItem>
                    </asp:RadioButtonList>
                </asp:Panel>
                <asp:Panel ID="pnlSMSStatus" runat="server" Visible="false">
                    <asp:RadioButtonList ID="rdSMSStatus" runat="server" RepeatDirection="Horizontal">
                        <asp:ListItem Value="2" Selected="True">All</asp:ListItem><asp:ListItem Value="0">Queued</asp:ListItem><asp:ListItem Value="1">Sent</asp:ListItem>
                    </asp:RadioButtonList>
                </asp:Panel>
                <asp:Panel ID="pnlReviewApprove" runat="server" Visible="false">
                    <asp:RadioButtonList ID="rdReviewedApproved" runat="server" RepeatDirection="Horizontal">
                        <asp:ListItem Value="R,A" Selected="True">Both</asp:ListItem><asp:ListItem Value="R">Reviewed</asp:ListItem><asp:ListItem Value="A">Approved</asp:ListItem>
                    </asp:RadioButtonList>
                </asp:Panel>
                <span class="Caption">Order by</span>
                <asp:RadioButtonList ID="rbOrderBy" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow">
                    <asp:ListItem Value="D" Selected="True">Date</asp:ListItem><asp:ListItem Value="N">Name</asp:ListItem>
                </asp:RadioButtonList>
                <asp:CheckBox ID="chkRepeatHeader" runat="server" Text="Header on first page only" />
                <div>
                    <asp:RadioButton ID="rbtPDF" runat="server" GroupName="PrintOutput" Text="PDF" Checked="true" />
                    <asp:RadioButton ID="rbtDOC" runat="server" GroupName="PrintOutput" Text="DOC" />
                    <asp:RadioButton ID="rbtXLS" runat="server" GroupName="PrintOutput" Text="XLS" />
                    <asp:RadioButton ID="rbtRPT" runat="server" GroupName="PrintOutput" Text="Viewer" />
                </div>
            </div>
        </div>
    </form>
</body>
</html>
