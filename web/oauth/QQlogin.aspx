<%@ Page Language="C#" AutoEventWireup="true" Inherits="oauth_QQlogin" %>
<html><head><title></title></head><body>
<form id="form1" runat="server">

</form>
</body></html>
