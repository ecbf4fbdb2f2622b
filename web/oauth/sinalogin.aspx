<%@ Page Language="C#" AutoEventWireup="true" Inherits="api_auth_sinalogin" %>
<html><head><title></title></head><body>
<form id="form1" runat="server">

</form>
</body></html>
