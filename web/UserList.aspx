<%@ Page Language="C#" MasterPageFile="~/Master/Default.master" AutoEventWireup="true" Inherits="UserList" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:Repeater ID="Repeater1" runat="server">
        <ItemTemplate><a href="UserList.aspx?id=<%# Eval("ID") %>"><%# HttpUtility.HtmlEncode(Eval("Name") + "") %></a> </ItemTemplate>
    </asp:Repeater>
    <h2><asp:Label ID="Label1" runat="server" /></h2>
    <asp:DataList ID="Repeater3" runat="server" RepeatDirection="Horizontal">
        <ItemTemplate><a href="user.aspx?id=<%# EncryptID(Eval("ID")) %>"><%# HttpUtility.HtmlEncode(Eval("UserName") + "") %></a></ItemTemplate>
    </asp:DataList>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="24" UrlPaging="true" OnPageChanged="AspNetPager1_PageChanged" />
    <webdiyer:AspNetPager ID="AspNetPager2" runat="server" PageSize="100" UrlPaging="true" Visible="false" />
</asp:Content>
