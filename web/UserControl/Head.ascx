<%@ Control Language="C#" AutoEventWireup="true" Inherits="UserControl_Head" %>
<div class="head">
    <a class="logo" href="<%= Global.UrlRoot() %>index.aspx"><%= HttpUtility.HtmlEncode(Global.WebSite_Name()) %></a>
    <span class="user">
    <% if (Global.LoginUser.IsGuest) { %>
        <a href="<%= Global.UrlRoot() %>Login.aspx">登录</a> | <a href="<%= Global.UrlRoot() %>Reg.aspx">注册</a>
    <% } else { %>
        <%= HttpUtility.HtmlEncode(Global.LoginUser.UserName) %> | <a href="<%= Global.UrlRoot() %>LoginOut.aspx">退出</a>
    <% } %>
    </span>
</div>
