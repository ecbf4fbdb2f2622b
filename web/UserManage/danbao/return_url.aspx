<%@ Page Language="C#" AutoEventWireup="true" Inherits="return_url" %>
<html><head><title></title></head><body>
<form id="form1" runat="server">

</form>
</body></html>
