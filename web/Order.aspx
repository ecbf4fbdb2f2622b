<%@ Page Language="C#" MasterPageFile="~/Master/Default.master" AutoEventWireup="true" Inherits="Order" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:HiddenField ID="HiddenHot" runat="server" Value="热门文档" />
    <asp:HiddenField ID="HiddenNew" runat="server" Value="最新文档" />
    <p><a href="order.aspx?t=new">最新</a> | <a href="order.aspx?t=hot">热门</a> <asp:Label ID="LabelDuration" runat="server" /></p>
    <asp:Repeater ID="rpFlexPaper" runat="server" OnItemCommand="rpFlexPaper_ItemCommand">
        <ItemTemplate><div><a href="p-<%# Eval("ID") %>.html"><%# HttpUtility.HtmlEncode(Eval("Title") + "") %></a></div></ItemTemplate>
    </asp:Repeater>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
    <asp:Button ID="btnQuery" runat="server" Text="刷新" OnClick="btnQuery_Click" />
</asp:Content>
