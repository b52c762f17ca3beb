<%@ Page Language="C#" AutoEventWireup="true" Inherits="App_Admin_Defaulttest" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Test</title>
</head>
<body>
    <form id="form1" runat="server">
        <ajax:ToolkitScriptManager ID="MainSM" runat="server" EnablePageMethods="true" />
        Update every <asp:TextBox ID="tbSlider" runat="server" Text="5" /> <asp:Label ID="lblSlider" runat="server" /> seconds
        <ajax:SliderExtender ID="seUpdateSpeed" runat="server" TargetControlID="tbSlider" BoundControlID="lblSlider" Minimum="1" Maximum="10" Steps="10" />
        <p>Server time: <span id="result"></span></p>
    </form>
    <script type="text/javascript">
        // Runs the ServerTime command on the server at the speed the slider sets.
        function showTime(answer) { document.getElementById('result').innerHTML = answer[0]; }
        function update() {
            PageMethods.ExecuteCommand('ServerTime', 'showTime', null, function (answer) { window[answer[1]](answer); });
            setTimeout(update, 1000 * document.getElementById('tbSlider').value);
        }
        update();
    </script>
</body>
</html>
