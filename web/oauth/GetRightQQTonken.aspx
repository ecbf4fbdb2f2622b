<%@ Page Language="C#" AutoEventWireup="true" Inherits="oauth_GetRightQQTonken" %>
<html><head><title></title></head><body>
<form id="form1" runat="server">

</form>
</body></html>
