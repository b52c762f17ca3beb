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
// With a row index alone (a toolbar's search grid) the server opens that row's record.
function editDblclickRow(id, name) {
    if (name === undefined) { tbField('hdnRecordRows').value = id; tbField('btnDblclickRow').click(); return; }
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
// The bars (UserControl/*.ascx): their fields are found by the end of their ids.
function tbField(name) { return document.querySelector('[id$="_' + name + '"]'); }
function ShowPopup(id) { whenLoaded(function () { $id(id).style.display = 'block'; }); }
function HidePopup(id) { $id(id).style.display = 'none'; return false; }
function ShowdivLogin() { ShowPopup('divLogin'); }
function ShowPnlAttach() { ShowPopup('divAttach'); }

// The Add postback must not report an empty search grid.
function addRecord() { tbField('hdnAddClick').value = '1'; return true; }
function editRecord() { return true; }
function saveRecord() { return true; }
function findRecord() { return true; }
function refreshRecord() { return true; }
function deleteRecord() { return confirm('Delete the selected record(s)?'); }

// The server rebuilds the filter list on each postback and selects the posted index again.
function SearchOption(combo) { tbField('hdnSearchComboValue').value = combo.selectedIndex; }

// The ticked rows of the search grid: their keys (first column after the tick) and row numbers.
function CheckRecord(box) {
    var boxes = box.closest('table').querySelectorAll('input[type=checkbox]'), keys = [], rows = [];
    for (var i = 0; i < boxes.length; i++) {
        if (!boxes[i].checked) continue;
        keys.push(boxes[i].closest('tr').cells[1].textContent.trim());
        rows.push(i);
    }
    tbField('hdnRecordKeys').value = keys.join(',');
    tbField('hdnRecordRows').value = rows.join(',');
}

function CheckGridPageSize(box) { box.value = box.value.replace(/[^0-9]/g, ''); return true; }

// The chosen file's name (without its folder) is the attachment's caption.
function PopPnlAttach() {
    var name = tbField('ImgTL').value.replace(/^.*[\\\/]/, '');
    if (name == '') { alert('Please Select File....'); return false; }
    tbField('txtFileCaption').value = name;
    return true;
}

function CheckDocumentSelection(button) {
    if (tbField('GVAttach') == null || tbField('GVAttach').querySelector('input[type=checkbox]:checked') == null) {
        alert('Please Select Document...');
        return false;
    }
    return confirm('Delete the selected document(s)?');
}

function validateLogin() {
    if (tbField('txtLoginName').value == '' || tbField('txtPassword').value == '') {
        alert('PLEASE ENTER LOGIN NAME AND PASSWORD !');
        return false;
    }
    return true;
}

// Text boxes for numbers: digits only; for phone numbers: digits and a leading +.
function jm_numbermask(box) { box.value = box.value.replace(/[^0-9]/g, ''); return true; }
function jm_plusmask(box) { box.value = box.value.replace(/[^0-9+]/g, '').replace(/(.)\+/g, '$1'); return true; }

// The search grid takes the frame's height; the attachments open again after an upload.
whenLoaded(function () {
    var height = tbField('hdnScreenheight'), attach = tbField('hdnAttachFlag');
    if (height) height.value = document.documentElement.clientHeight;
    if (attach && attach.value == '1') { attach.value = ''; ShowPnlAttach(); }
});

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

// Logs: the alarm search needs both dates; the data log graph opens in its popup (CloseWindow
// closes it again); the print bar's Print needs no check.
function ValidateSearch() {
    if ($id('txtFromDate').value == '' || $id('txtToDate').value == '') { alert('Please Enter From and To Date...'); return false; }
    return true;
}
function validateRecord() { return true; }
function ShowPnlGraph() { ShowPopup('divGraph'); }
function CloseWindow() { whenLoaded(function () { var g = $id('divGraph'); if (g) g.style.display = 'none'; }); }
// Reports: the toolbar's print popup; the bars' print buttons post back to the page, which checks
// what is chosen.
function ShowPnlPrint() { ShowPopup('divPrint'); }
function validatePrint() { return true; }

// The toolbar's search box: Enter searches again with the text typed (once the key is handled).
function popup_drug() {
    if (event.keyCode != 13) return;
    event.preventDefault();
    setTimeout(function () { tbField('ibtRefresh').click(); }, 0);
}
