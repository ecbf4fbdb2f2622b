<%@ Page Language="C#" MasterPageFile="~/Master/Default.master" AutoEventWireup="true" Inherits="HelpList" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:Repeater ID="rpFlexPaper2" runat="server">
        <HeaderTemplate><ul class="help"></HeaderTemplate>
        <ItemTemplate><li><a href="HelpList.aspx?id=<%# Eval("NewsID") %>"><%# HttpUtility.HtmlEncode(Eval("NewsTitle") + "") %></a></li></ItemTemplate>
        <FooterTemplate></ul></FooterTemplate>
    </asp:Repeater>
    <h2><%= HttpUtility.HtmlEncode(newsInfo.NewsTitle) %></h2>
    <div><%= Server.HtmlDecode(newsInfo.NewsContent + "") %></div>
</asp:Content>
