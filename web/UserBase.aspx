<%@ Page Language="C#" MasterPageFile="~/Master/Index.master" AutoEventWireup="true" Inherits="UserBase" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<% if (curUser != null) { %>
    <h1><%= HttpUtility.HtmlEncode(curUser.UserName) %></h1>
    <% if (ShareInfo("1")) { %><div class="email"><%= HttpUtility.HtmlEncode(curUser.Email) %></div><% } %>
<% } %>
</asp:Content>
