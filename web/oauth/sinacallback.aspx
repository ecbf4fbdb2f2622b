<%@ Page Language="C#" AutoEventWireup="true" Inherits="api_auth_sinacallback" %>
<html><head><title></title></head><body>
<form id="form1" runat="server">

</form>
</body></html>
