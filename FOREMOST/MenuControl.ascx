<%@ Control Language="C#" AutoEventWireup="true" Inherits="FOREMOST_MenuControl" %>
<table class="Tabs"><tr><asp:Literal ID="litMenuControl" runat="server" /></tr></table>
