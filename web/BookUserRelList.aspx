<%@ Page Language="C#" MasterPageFile="~/Master/Index.master" AutoEventWireup="true" Inherits="BookUserRelList" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:Repeater ID="Repeater1" runat="server">
        <HeaderTemplate><ul class="docs"></HeaderTemplate>
        <ItemTemplate><li><%# HttpUtility.HtmlEncode(Eval("Title") + "") %></li></ItemTemplate>
        <FooterTemplate></ul></FooterTemplate>
    </asp:Repeater>
</asp:Content>
