<%@ Page Language="C#" AutoEventWireup="true" Inherits="AppStart" %>
<!DOCTYPE html PUBLIC "-//W3C//DTD XHTML 1.0 Frameset//EN" "http://www.w3.org/TR/xhtml1/DTD/xhtml1-frameset.dtd">
<html>
<head runat="server">
    <title>iERP</title>
</head>
<frameset rows="70,*" border="0" frameborder="0">
    <frame name="Top" src="App_TOP.aspx" scrolling="no" noresize="noresize" />
    <frameset cols="230,*" border="0" frameborder="0">
        <frame name="Menu" src="LeftMenu.aspx" />
        <frameset rows="24,*" border="0" frameborder="0">
            <frame name="Title" src="SideMenu.aspx" scrolling="no" noresize="noresize" />
            <frame name="Details" src="AppDetail.aspx" />
        </frameset>
    </frameset>
</frameset>
</html>
