<%@ Page Language="C#" AutoEventWireup="true" Inherits="UserManage_member" %>
<html><head><title></title></head><body>
<form id="form1" runat="server">
    <p><%= t == "1" ? "邮箱已验证：" + HttpUtility.HtmlEncode(email) : "验证链接无效" %></p>
        <script type="text/javascript">if ("<%= t %>" == "1") location.href = "<%= url %>";</script>
</form>
</body></html>
