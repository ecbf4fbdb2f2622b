<%@ Page Language="C#" MasterPageFile="~/Master/Index.master" AutoEventWireup="true" Inherits="TaskList" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <input type="hidden" id="hiddenCn" runat="server" />
    <asp:Repeater ID="Repeater1" runat="server">
        <HeaderTemplate><ul class="category"></HeaderTemplate>
        <ItemTemplate><li><a href="TaskList.aspx?id=<%# Eval("ID") %>"><%# HttpUtility.HtmlEncode(Eval("Name") + "") %></a></li></ItemTemplate>
        <FooterTemplate></ul></FooterTemplate>
    </asp:Repeater>
    <asp:Repeater ID="Repeater2" runat="server">
        <HeaderTemplate><ul class="task"></HeaderTemplate>
        <ItemTemplate><li><a href="InfoView.aspx?id=<%# Eval("NewsID") %>"><%# HttpUtility.HtmlEncode(Eval("NewsTitle") + "") %></a></li></ItemTemplate>
        <FooterTemplate></ul></FooterTemplate>
    </asp:Repeater>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
</asp:Content>
