// BmImageVerifier: reloads the verification-code image from its handler's url (a new code each time).
function RefreshImageVerifier(clientId, url) {
    var image = document.getElementById(clientId);
    if (image) {
        image.src = url + '&t=' + new Date().getTime();
    }
    return false;
}
