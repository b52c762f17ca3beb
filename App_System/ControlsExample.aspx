<%@ Page Language="C#" AutoEventWireup="true" %>
<%@ Register Src="~/UserControl/iERPLiftGroup.ascx" TagPrefix="uc" TagName="LiftGroup" %>
<%@ Register Src="~/UserControl/iERPLiftParameter.ascx" TagPrefix="uc" TagName="LiftParameter" %>
<%@ Register Src="~/UserControl/ucOnline_Grid.ascx" TagPrefix="uc" TagName="OnlineGrid" %>
<%@ Register Src="~/FOREMOST/MenuControl.ascx" TagPrefix="uc" TagName="MenuControl" %>
<%-- Example host of the four user controls that no page of the program hosts. Open it after login as
     ControlsExample.aspx?MEC=<menu code>&BookType=<book type>&BuId=<unit>&BId=<department>&GId=<lift group>
     &LiftId=<lift>&Eid=<instrument>: the values a host sets come from the query string. --%>
<script runat="server">
    protected void Page_Init(object sender, EventArgs e)
    {
        LiftGroup1.GroupName = Request.QueryString["GId"];
        long.TryParse(Request.QueryString["LiftId"], out LiftParameter1.LiftId);
        long.TryParse(Request.QueryString["Eid"], out OnlineGrid1.EquipmentMasterId);
        OnlineGrid1.EquipmentName = Request.QueryString["EName"];
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>User controls</title>
</head>
<body>
    <form id="form1" runat="server">
        <uc:MenuControl ID="MenuControl1" runat="server" />
        <uc:LiftGroup ID="LiftGroup1" runat="server" />
        <uc:LiftParameter ID="LiftParameter1" runat="server" />
        <uc:OnlineGrid ID="OnlineGrid1" runat="server" />
    </form>
</body>
</html>
