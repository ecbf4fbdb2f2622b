<%@ Page Language="C#" AutoEventWireup="true" Inherits="UserManage_cz_tenpay" %>
<html><head><title></title></head><body>
<form id="form1" runat="server">
    <p>充值 <%= totalprice %> 元，获得 <%= score %> 积分</p>
</form>
</body></html>
