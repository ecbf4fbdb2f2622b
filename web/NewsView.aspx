<%@ Page Language="C#" MasterPageFile="~/Master/Index.master" AutoEventWireup="true" Inherits="NewsView" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<% if (newsInfo != null) { %>
    <h1><%= HttpUtility.HtmlEncode(newsInfo.NewsTitle) %></h1>
    <div class="content"><%= Server.HtmlDecode(newsInfo.NewsContent + "") %></div>
<% } %>
    <asp:Repeater ID="Repeater2" runat="server">
        <HeaderTemplate><ul class="news"></HeaderTemplate>
        <ItemTemplate><li><a href="NewsView.aspx?id=<%# Eval("NewsID") %>"><%# HttpUtility.HtmlEncode(Eval("NewsTitle") + "") %></a></li></ItemTemplate>
        <FooterTemplate></ul></FooterTemplate>
    </asp:Repeater>
</asp:Content>
