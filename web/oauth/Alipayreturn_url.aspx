<%@ Page Language="C#" AutoEventWireup="true" Inherits="Alipayreturn_url" %>
<html><head><title></title></head><body>
<form id="form1" runat="server">

</form>
</body></html>
