<%@ Page Language="C#" MasterPageFile="~/Master/Index.master" AutoEventWireup="true" Inherits="GroupList" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:Repeater ID="Repeater1" runat="server">
        <ItemTemplate><span class="user"><%# HttpUtility.HtmlEncode(Eval("UserName") + "") %></span></ItemTemplate>
    </asp:Repeater>
    <asp:Repeater ID="Repeater3" runat="server">
        <ItemTemplate><span class="user"><%# HttpUtility.HtmlEncode(Eval("UserName") + "") %></span></ItemTemplate>
    </asp:Repeater>
    <asp:Repeater ID="Repeater2" runat="server">
        <HeaderTemplate><ul class="category"></HeaderTemplate>
        <ItemTemplate><li><%# HttpUtility.HtmlEncode(Eval("Title") + "") %></li></ItemTemplate>
        <FooterTemplate></ul></FooterTemplate>
    </asp:Repeater>
    <asp:Repeater ID="rpFlexPaper" runat="server">
        <HeaderTemplate><ul class="group"></HeaderTemplate>
        <ItemTemplate><li><%# HttpUtility.HtmlEncode(Eval("Name") + "") %></li></ItemTemplate>
        <FooterTemplate></ul></FooterTemplate>
    </asp:Repeater>
    <asp:Label ID="LabelDuration" runat="server" />
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" OnPageChanged="AspNetPager1_PageChanged" />
    <webdiyer:AspNetPager ID="AspNetPager2" runat="server" Visible="false" />
</asp:Content>
