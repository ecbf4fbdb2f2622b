<%@ Page Language="C#" MasterPageFile="~/Master/Default.master" AutoEventWireup="true" Inherits="UserIdentity" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <h2><%= HttpUtility.HtmlEncode(newsInfo.Name) %></h2>
    <p><a href="UserList.aspx?id=<%= newsInfo.ID %>">查看该类用户</a></p>
</asp:Content>
