// Client script of the iERP pages.

// Login: passes the screen size to the server (SWidth, SHeight).
function screenSize() {
    var w = document.getElementById('SWidth'), h = document.getElementById('SHeight');
    if (w) w.value = screen.width;
    if (h) h.value = screen.height;
}

// Login button: the server checks the fields and answers with its message.
function validate() {
    screenSize();
    return true;
}

// Typing in the login fields hides the last error message.
function visibility() {
    var e = document.getElementById('ErrorMsg');
    if (e) e.style.display = 'none';
    return true;
}
