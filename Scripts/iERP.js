// Client script shared by the iERP pages.

function $id(id) { return document.getElementById(id); }

// Fits the page body to the frame after each (partial) postback.
function resizeObject() {
    var body = $id('divMainBody');
    if (body) body.style.minHeight = (window.innerHeight - 20) + 'px';
}

// Grid rows light up under the mouse.
function HighLightRow(row, on) {
    row.className = on ? 'RowHighlight' : '';
}

// A click on an instrument with alarms: its id and name go to the server, which opens the alarm list.
function editDblclickRow(id, name) {
    $id('hdnEquipmentMasterId').value = id;
    $id('hdnEquipmentName').value = name;
    $id('btnDblclickRow').click();
}

function ShowdivAlarm() { var d = $id('divAlarm'); if (d) d.style.display = 'block'; }
function HidedivAlarm() { var d = $id('divAlarm'); if (d) d.style.display = 'none'; }

// The header frame ends an idle session.
function TimeOutRedirect() {
    alert('SESSION TIMED OUT. PLEASE LOG IN AGAIN.');
    top.iERPLogOut = true;
    self.parent.location = '../LogOut.aspx';
}

// Left menu: each module tab (tbN) opens or closes its menu tree (trvtbN).
function ModuleOpenClose(id, state) {
    var tree = $id('trv' + id);
    if (tree) tree.style.display = state == '' ? 'none' : '';
}

// Opens the tab of the module the user had open last (hdnMenuName "tabN").
function PinUpOpen() {
    setTimeout(function () {
        var tab = $id('hdnMenuName').value;
        if (tab != '') ModuleOpenClose('tb' + tab.substring(3), 'open');
    }, 0);
}

// A click on a module tab: opens its tree alone and remembers the module.
function opn(id, module) {
    var tree = $id('trv' + id), open = tree && tree.style.display == 'none';
    for (var i = 1; i <= 20; i++) ModuleOpenClose('tb' + i, '');
    if (open) ModuleOpenClose(id, 'open');
    $id('hdnTreeNo').value = id.substring(2);
    $id('hdnModuleName').value = module;
    parent.frames[2].location = 'SideMenu.aspx?MENUNAME=' + encodeURIComponent(module);
}

// Number boxes: keeps digits, one decimal point (none when decimals is 0, at most decimals digits
// after it when above 0) and, when negatives are allowed, a leading minus.
function extractNumber(obj, decimals, allowNegative) {
    var v = obj.value, neg = (allowNegative === true || allowNegative == 'True') && v.charAt(0) == '-';
    v = v.replace(/[^0-9.]/g, '');
    var i = v.indexOf('.');
    if (i >= 0) v = decimals == 0 ? v.substring(0, i) : v.substring(0, i + 1) + v.substring(i + 1).replace(/\./g, '').substring(0, decimals > 0 ? decimals : v.length);
    v = (neg ? '-' : '') + v;
    if (obj.value != v) obj.value = v;
    return true;
}
