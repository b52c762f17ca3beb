<%@ Control Language="C#" AutoEventWireup="true" Inherits="UserControl_ucChart" %>
<asp:Image ID="imgChart" runat="server" Visible="false" AlternateText="Data Log Graph" />
