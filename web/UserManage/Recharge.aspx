<%@ Page Language="C#" MasterPageFile="~/Master/Users.master" AutoEventWireup="true" Inherits="Recharge" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:Repeater ID="rpAwards" runat="server">
        <ItemTemplate><div><%# HttpUtility.HtmlEncode(Eval("Name") + "") %> <%# Eval("Score") %> <a href="UsersLevelUp.aspx">升级</a></div></ItemTemplate>
    </asp:Repeater>
<% if (_flag == 1) { %>
    充值金额<input type="text" id="t" value="<%= Recharege_Min %>" />元（最低<%= Recharege_Min %>元）
    <a href="cz_apliy.aspx" onclick="return pay(this)">支付宝</a> <a href="cz_tenpay.aspx" onclick="return pay(this)">财付通</a> <a href="cz_yibao.aspx" onclick="return pay(this)">易宝</a>
    <script type="text/javascript">
        function pay(link) { location.href = link.href + '?pt=1&t=' + encodeURIComponent(document.getElementById('t').value); return false; }
    </script>
<% } %>
</asp:Content>
