<%@ Page Language="C#" MasterPageFile="~/Master/List.master" AutoEventWireup="true" Inherits="List" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMeta" ContentPlaceHolderID="Meta" runat="server">
    <asp:Literal ID="Literalkeywords" runat="server" />
    <asp:Literal ID="LiteralDescription" runat="server" />
</asp:Content>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <p><%= nav %>（<%= bookCount %>）</p>
    <asp:Repeater ID="Repeater4" runat="server">
        <ItemTemplate><a href="c-<%# Eval("NodeCode") %>.html"><%# HttpUtility.HtmlEncode(Eval("Title") + "") %></a> </ItemTemplate>
    </asp:Repeater>
    <div class="sub">
    <asp:Repeater ID="Repeater2" runat="server">
        <ItemTemplate><a href="c-<%# Eval("NodeCode") %>.html"><%# HttpUtility.HtmlEncode(Eval("Title") + "") %>(<%# Eval("BookCount") %>)</a> </ItemTemplate>
    </asp:Repeater>
    <asp:Repeater ID="Repeater5" runat="server">
        <ItemTemplate><a href="c-<%# Eval("NodeCode") %>.html"><%# HttpUtility.HtmlEncode(Eval("Title") + "") %></a> </ItemTemplate>
    </asp:Repeater>
    <asp:Repeater ID="Repeater6" runat="server">
        <ItemTemplate><a href="c-<%# Eval("NodeCode") %>.html"><%# HttpUtility.HtmlEncode(Eval("Title") + "") %></a> </ItemTemplate>
    </asp:Repeater>
    </div>
    <asp:Label ID="LabelDuration" runat="server" />
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
    <asp:Repeater ID="rpFlexPaper" runat="server">
        <ItemTemplate><div><a href="p-<%# Eval("ID") %>.html"><%# HttpUtility.HtmlEncode(Eval("Title") + "") %></a></div></ItemTemplate>
    </asp:Repeater>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
    <webdiyer:AspNetPager ID="AspNetPager2" runat="server" PageSize="100" UrlPaging="true" Visible="false" />
    <h3>上传达人</h3>
    <asp:Repeater ID="Repeater1" runat="server">
        <ItemTemplate><a href="user.aspx?id=<%# HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(Eval("ID").ToString())) %>"><%# HttpUtility.HtmlEncode(Eval("UserName") + "") %></a> </ItemTemplate>
    </asp:Repeater>
    <h3>财富达人</h3>
    <asp:Repeater ID="Repeater3" runat="server">
        <ItemTemplate><a href="user.aspx?id=<%# HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(Eval("ID").ToString())) %>"><%# HttpUtility.HtmlEncode(Eval("UserName") + "") %></a> </ItemTemplate>
    </asp:Repeater>
</asp:Content>
