<%@ Page Language="C#" MasterPageFile="~/Master/Index.master" AutoEventWireup="true" Inherits="CategoryList" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:Repeater ID="Repeater1" runat="server">
        <HeaderTemplate><ul class="groupcategory"></HeaderTemplate>
        <ItemTemplate><li><%# HttpUtility.HtmlEncode(Eval("Title") + "") %></li></ItemTemplate>
        <FooterTemplate></ul></FooterTemplate>
    </asp:Repeater>
    <asp:Repeater ID="Repeater2" runat="server">
        <HeaderTemplate><ul class="category"></HeaderTemplate>
        <ItemTemplate><li><%# HttpUtility.HtmlEncode(Eval("Title") + "") %><% foreach (LogicLayer.Model.BookCategoryInfo c in list2) { %> <%= HttpUtility.HtmlEncode(c.Title) %><% } %></li></ItemTemplate>
        <FooterTemplate></ul></FooterTemplate>
    </asp:Repeater>
    <asp:DataList ID="rpFlexPaper" runat="server">
        <ItemTemplate><%# HttpUtility.HtmlEncode(Eval("Name") + "") %></ItemTemplate>
    </asp:DataList>
</asp:Content>
