<%@ Page Language="C#" MasterPageFile="~/Master/Index.master" AutoEventWireup="true" Inherits="Group" %>
<%@ Register Src="~/UserControl/AD.ascx" TagName="AD" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:AD ID="AD2" runat="server" />
    <h3>推荐专题</h3>
    <asp:Repeater ID="rpFlexPaper" runat="server">
        <ItemTemplate><a href="g-<%# Eval("ID") %>.html"><%# HttpUtility.HtmlEncode(Eval("Name") + "") %></a><br /></ItemTemplate>
    </asp:Repeater>
    <h3>我看过的专题</h3>
    <asp:Repeater ID="Repeater1" runat="server">
        <ItemTemplate><a href="g-<%# Eval("ID") %>.html"><%# HttpUtility.HtmlEncode(Eval("Name") + "") %></a><br /></ItemTemplate>
    </asp:Repeater>
    <h3>最新专题</h3>
    <asp:Repeater ID="Repeater3" runat="server">
        <ItemTemplate><a href="g-<%# Eval("ID") %>.html"><%# HttpUtility.HtmlEncode(Eval("Name") + "") %></a><br /></ItemTemplate>
    </asp:Repeater>
    <h3>专题分类</h3>
    <asp:Repeater ID="Repeater2" runat="server">
        <ItemTemplate><a href="#c<%# Eval("ID") %>"><%# HttpUtility.HtmlEncode(Eval("Title") + "") %></a> </ItemTemplate>
    </asp:Repeater>
    <asp:Repeater ID="Repeater5" runat="server">
        <ItemTemplate><div id="c<%# Eval("ID") %>"><h4><%# HttpUtility.HtmlEncode(Eval("Title") + "") %></h4><ul><%# GetGroupByCid(Eval("ID").ToString()) %></ul></div></ItemTemplate>
    </asp:Repeater>
    <h3>专题达人</h3>
    <asp:Repeater ID="Repeater4" runat="server">
        <ItemTemplate><a href="user.aspx?id=<%# EncryptID(Eval("ID").ToString()) %>"><%# HttpUtility.HtmlEncode(Eval("UserName") + "") %></a><br /></ItemTemplate>
    </asp:Repeater>
</asp:Content>
