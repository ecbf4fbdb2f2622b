<%@ Page Language="C#" MasterPageFile="~/Master/Index.master" AutoEventWireup="true" Inherits="Friend" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:Repeater ID="rpFlexPaper2" runat="server">
        <HeaderTemplate><ul class="help"></HeaderTemplate>
        <ItemTemplate><li><a href="InfoView.aspx?id=<%# Eval("NewsID") %>"><%# HttpUtility.HtmlEncode(Eval("NewsTitle") + "") %></a></li></ItemTemplate>
        <FooterTemplate></ul></FooterTemplate>
    </asp:Repeater>
</asp:Content>
