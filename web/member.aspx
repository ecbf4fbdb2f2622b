<%@ Page Language="C#" MasterPageFile="~/Master/Index.master" AutoEventWireup="true" Inherits="member" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<% if (t == "1" && curUser != null) { %>
    <p>欢迎，<%= HttpUtility.HtmlEncode(curUser.UserName) %>！您的邮箱已验证。</p>
<% } %>
    <a href="<%= url %>">继续</a>
</asp:Content>
