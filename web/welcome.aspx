<%@ Page Language="C#" MasterPageFile="~/Master/Index.master" AutoEventWireup="true" Inherits="welcome" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<% if (curUser != null) { %>
    <p><%= HttpUtility.HtmlEncode(curUser.UserName) %> 邀请您访问，<%= score %> <%= Global.WebSite_ScoreName() %></p>
<% } %>
</asp:Content>
