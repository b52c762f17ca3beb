<%@ Page Language="C#" AutoEventWireup="true" Inherits="ManageDataLog" %>
<%@ Register Src="~/UserControl/iERPUtilityBar.ascx" TagPrefix="uc" TagName="iERPUtilityBar" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Data Log</title>
    <script type="text/javascript" src="../Scripts/iERP.js"></script>
</head>
<body>
    <form id="Form1" runat="server">
        <ajax:ToolkitScriptManager ID="ToolkitScriptManager1" runat="server" />
        <div id="divHeader" runat="server"><uc:iERPUtilityBar ID="iERPUtilityBar1" runat="server" /></div>
        <asp:HiddenField ID="hdnGWidth" runat="server" Value="900" />
        <asp:HiddenField ID="hdnGHeight" runat="server" Value="400" />
        <asp:HiddenField ID="hdnRecordKeyId" runat="server" />
        <asp:HiddenField ID="hdnRecordIds" runat="server" />
        <asp:HiddenField ID="hdnUserId" runat="server" />
        <asp:HiddenField ID="hdnBusinessUnitId" runat="server" />
        <asp:HiddenField ID="hdnBranchId" runat="server" />
        <asp:HiddenField ID="hdnLoginComments" runat="server" />
        <asp:HiddenField ID="hdnRecordKeys" runat="server" />
        <asp:HiddenField ID="hdnGRowCount" runat="server" />
        <asp:HiddenField ID="hdnLogType" runat="server" />
        <asp:HiddenField ID="hdnReviewedApproved" runat="server" />
        <asp:HiddenField ID="hdnFromDateTime" runat="server" />
        <asp:HiddenField ID="hdnToDateTime" runat="server" />
        <asp:HiddenField ID="hdnShowHidePnl" runat="server" />
        <asp:Button ID="btnUnload" runat="server" OnClick="btnUnload_Click" style="display:none" />
        <table class="PageHeader ToolBar"><tr><td><asp:Label ID="lblHeader" runat="server" CssClass="Caption" Text="View Data Log" ForeColor="AntiqueWhite" /></td></tr></table>
        <div id="divMainBody" runat="server" class="MainBody">
            <asp:UpdatePanel ID="uplChildBody" runat="server">
                <ContentTemplate>
                  <div id="divChildBody" runat="server">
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
                        </tr>
                        <tr>
                            <td class="Caption">Duration</td>
                            <td><asp:DropDownList ID="cmbDuration" runat="server"><asp:ListItem Value="0">All</asp:ListItem><asp:ListItem Value="5">5 Minutes</asp:ListItem><asp:ListItem Value="10">10 Minutes</asp:ListItem><asp:ListItem Value="15">15 Minutes</asp:ListItem><asp:ListItem Value="30">30 Minutes</asp:ListItem><asp:ListItem Value="60">1 Hour</asp:ListItem></asp:DropDownList></td>
                            <td class="Caption">Report Type</td>
                            <td><asp:DropDownList ID="cmbReportType" runat="server"><asp:ListItem Value="T">Template</asp:ListItem><asp:ListItem Value="G">Tabular</asp:ListItem></asp:DropDownList></td>
                            <td colspan="2"><asp:ImageButton ID="ibtGraph" runat="server" ImageUrl="~/Images/Graph.svg" ToolTip="Graph" AlternateText="Graph" OnClick="ibtGraph_Click" />
                                <asp:Button ID="BtnPrint1" runat="server" Text="Print" OnClick="BtnPrint1_Click" />
                                <asp:Button ID="BtnSubmit" runat="server" OnClick="BtnSubmit_Click" OnClientClick="$id('hdnShowHidePnl').value = '1';" /></td>
                        </tr>
                    </table>
                    <asp:Panel ID="pnlLoginDetail" runat="server" Visible="false" CssClass="Popup">
                        <table>
                            <tr><td colspan="2" class="Caption">Sign with your login</td></tr>
                            <tr><td>Login Name</td><td><asp:TextBox ID="txtUserName" runat="server" CssClass="TextBox" /></td></tr>
                            <tr><td>Password</td><td><asp:TextBox ID="txtPassword" runat="server" TextMode="Password" CssClass="TextBox" /></td></tr>
                            <tr><td>Comment</td><td><asp:TextBox ID="txtComment" runat="server" TextMode="MultiLine" CssClass="TextBox" /></td></tr>
                            <tr><td colspan="2"><asp:Label ID="lblError" runat="server" CssClass="ErrorMsg" /></td></tr>
                            <tr><td></td><td><asp:Button ID="btnSave1" runat="server" Text="Save" OnClick="btnSave1_Click" /> <asp:Button ID="btnClose1" runat="server" Text="Close" OnClick="btnClose1_Click" /></td></tr>
                        </table>
                    </asp:Panel>
                    <asp:Panel ID="PanelSearchEntry" runat="server">
                        <asp:GridView ID="GVDeviceParameter" runat="server" CssClass="Grid" AutoGenerateColumns="false">
                            <Columns>
                                <asp:TemplateField><ItemTemplate> <asp:CheckBox ID="chkRecordId" runat="server" /></ItemTemplate></asp:TemplateField>
                                <asp:BoundField DataField="EquipmentMasterParameterNo" HeaderText="Channel" />
                                <asp:TemplateField HeaderText="Parameter"><ItemTemplate> <asp:Label ID="lblParameterName" runat="server" Text='<%# Eval("ParameterName") %>' /></ItemTemplate></asp:TemplateField>
                                <asp:TemplateField HeaderText="Unit"><ItemTemplate> <asp:Label ID="lblUnit" runat="server" Text='<%# Eval("ParameterUnit") %>' /></ItemTemplate></asp:TemplateField>
                                <asp:BoundField DataField="ParameterLowerLimit" HeaderText="Lower Limit" />
                                <asp:BoundField DataField="ParameterUpperLimit" HeaderText="Upper Limit" />
                                <asp:BoundField DataField="ParameterName" ItemStyle-CssClass="hiddencol" HeaderStyle-CssClass="hiddencol" />
                                <asp:BoundField DataField="ParameterAxis" ItemStyle-CssClass="hiddencol" HeaderStyle-CssClass="hiddencol" />
                                <asp:BoundField DataField="ParameterColorCode" ItemStyle-CssClass="hiddencol" HeaderStyle-CssClass="hiddencol" />
                                <asp:BoundField DataField="ParameterType" ItemStyle-CssClass="hiddencol" HeaderStyle-CssClass="hiddencol" />
                            </Columns>
                        </asp:GridView>
                    </asp:Panel>
                  </div>
                </ContentTemplate>
            </asp:UpdatePanel>
        </div>
        <div id="divGraph" runat="server" class="Popup" style="display:none">
            <asp:UpdatePanel ID="UpdatePanel2" runat="server">
                <ContentTemplate>
                    <asp:Panel ID="pnlGraph" runat="server">
                        <table class="PageHeader">
                            <tr>
                                <td>Primary <asp:TextBox ID="txtPLL" runat="server" Width="40px" Text="0" /> - <asp:TextBox ID="txtPUL" runat="server" Width="40px" Text="0" />
                                    Secondary <asp:TextBox ID="txtSLL" runat="server" Width="40px" Text="0" /> - <asp:TextBox ID="txtSUL" runat="server" Width="40px" Text="0" />
                                    Plots <asp:TextBox ID="txtNoOfPlots" runat="server" Width="40px" />
                                    <asp:ImageButton ID="imgbtnReplot" runat="server" ImageUrl="~/Images/Replot.png" ToolTip="Replot" AlternateText="Replot" OnClick="imgbtnReplot_Click" />
                                    <asp:ImageButton ID="imgbtnReSet" runat="server" ImageUrl="~/Images/Reset.png" ToolTip="Reset" AlternateText="Reset" OnClick="imgbtnReSet_Click" />
                                    <asp:ImageButton ID="imgbtnMinus" runat="server" ImageUrl="~/Images/ZoomOut.svg" ToolTip="Zoom Out" AlternateText="Zoom Out" OnClick="imgbtnMinus_Click" />
                                    <asp:ImageButton ID="imgbtnPlus" runat="server" ImageUrl="~/Images/ZoomIn.svg" ToolTip="Zoom In" AlternateText="Zoom In" OnClick="imgbtnPlus_Click" />
                                    <asp:ImageButton ID="imgbtnPrint" runat="server" ImageUrl="~/ToolBarIcon/CALVIVIOButtonPrint.png" ToolTip="Print" AlternateText="Print" OnClick="imgbtnPrint_Click" OnClientClick="window.print();" />
                                    <asp:Button ID="btnPrint" runat="server" Text="Print" OnClientClick="window.print(); return false;" style="display:none" /></td>
                                <td class="Right"><asp:ImageButton ID="imgAttachClose" runat="server" ImageUrl="~/Images/Close.png" ToolTip="Close" AlternateText="Close" OnClientClick="return HidePopup('divGraph');" /></td>
                            </tr>
                        </table>
                        <asp:Panel ID="Panel1" runat="server" />
                    </asp:Panel>
                </ContentTemplate>
            </asp:UpdatePanel>
        </div>
    </form>
</body>
</html>
