<%@ Page Language="C#" MasterPageFile="~/Master/Index.master" AutoEventWireup="true" Inherits="Search" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:Button ID="btnQuery" runat="server" Text="搜索" OnClick="btnQuery_Click" />
    <asp:Label ID="LabelDuration" runat="server" />
    <asp:Repeater ID="rpFlexPaper" runat="server">
        <HeaderTemplate><ul class="docs"></HeaderTemplate>
        <ItemTemplate><li><%# HttpUtility.HtmlEncode(Eval("Title") + "") %></li></ItemTemplate>
        <FooterTemplate></ul></FooterTemplate>
    </asp:Repeater>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="10" OnPageChanged="AspNetPager1_PageChanged" />
</asp:Content>
