<%@ Page Language="C#" MasterPageFile="~/Master/Default.master" AutoEventWireup="true" Inherits="GroupDetail" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <h2><%= HttpUtility.HtmlEncode(bookGroupInfo.Name) %></h2>
    <p><%= HttpUtility.HtmlEncode(bookGroupInfo.Description + "") %></p>
    <asp:Repeater ID="Repeater1" runat="server">
        <ItemTemplate><a href="g-<%# bookGroupInfo.ID %>.html?mid=<%# Eval("ID") %>"><%# HttpUtility.HtmlEncode(Eval("Name") + "") %></a> </ItemTemplate>
    </asp:Repeater>
    <h3><%= HttpUtility.HtmlEncode(title) %> <asp:Label ID="LabelDuration" runat="server" /></h3>
    <asp:Repeater ID="Repeater5" runat="server">
        <ItemTemplate><a href="p-<%# Eval("ID") %>.html"><%# HttpUtility.HtmlEncode(Eval("Title") + "") %></a><br /></ItemTemplate>
    </asp:Repeater>
    <asp:Repeater ID="Repeater7" runat="server">
        <ItemTemplate><div><a href="p-<%# Eval("ID") %>.html"><%# HttpUtility.HtmlEncode(Eval("Title") + "") %></a></div></ItemTemplate>
    </asp:Repeater>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="15" UrlPaging="true" />
    <webdiyer:AspNetPager ID="AspNetPager2" runat="server" PageSize="100" UrlPaging="true" Visible="false" />
    <h3>相关专题</h3>
    <asp:Repeater ID="rpFlexPaper" runat="server">
        <ItemTemplate><a href="GroupDetail.aspx?id=<%# EncryptID(Eval("ID").ToString()) %>"><%# HttpUtility.HtmlEncode(Eval("Name") + "") %></a><br /></ItemTemplate>
    </asp:Repeater>
    <h3>作者的其他专题</h3>
    <asp:Repeater ID="Repeater2" runat="server">
        <ItemTemplate><a href="GroupDetail.aspx?id=<%# EncryptID(Eval("ID").ToString()) %>"><%# HttpUtility.HtmlEncode(Eval("Name") + "") %></a><br /></ItemTemplate>
    </asp:Repeater>
</asp:Content>
