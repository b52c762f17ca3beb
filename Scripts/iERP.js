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

// Runs f once the page is read: script blocks registered by the server run before the body exists.
function whenLoaded(f) { if (document.readyState == 'loading') document.addEventListener('DOMContentLoaded', f); else f(); }

// A control inside a bar (a user control), by the end of its client id.
function $bar(id) { return document.querySelector('[id$="' + id + '"]'); }

// Bar buttons: the action's text shows while the page posts back.
function barAction(text) { var l = $bar('lblloading'); if (l) l.innerHTML = text; return true; }
function editRecord() { return barAction('...Editing...'); }
function saveRecord() { return barAction('...Saving...'); }
function refreshRecord() { return barAction('...Refreshing...'); }
function deleteRecord() { return confirm('Are you sure to delete?') && barAction('...Deleting...'); }

// The bars' re-login popup.
function ShowdivLogin() { whenLoaded(function () { $bar('divLogin').style.display = 'block'; $bar('txtPassword').focus(); }); }
function HidedivLogin() { $bar('divLogin').style.display = 'none'; }
function validateLogin() {
    if ($bar('txtLoginName').value == '' || $bar('txtPassword').value == '') { alert('PLEASE ENTER THE LOGIN NAME AND PASSWORD !'); return false; }
    return true;
}

// The image upload popup; t is the kind of image asked for.
function showdivImg(t) { whenLoaded(function () { $id('TType').value = t; $id('divImg').style.display = 'block'; }); return false; }
function hidedivImg() { whenLoaded(function () { $id('divImg').style.display = 'none'; }); }

// Mono writes the page's indentation into multi-line text boxes: it is no part of their text.
function trimTextAreas() {
    var a = document.getElementsByTagName('textarea');
    for (var i = 0; i < a.length; i++) a[i].value = a[i].value.replace(/^\t+/, '');
}
whenLoaded(function () {
    trimTextAreas();
    if (window.Sys && Sys.WebForms) Sys.WebForms.PageRequestManager.getInstance().add_endRequest(trimTextAreas);
});
