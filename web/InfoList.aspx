<%@ Page Language="C#" MasterPageFile="~/Master/Default.master" AutoEventWireup="true" Inherits="InfoList" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:HiddenField ID="hiddenCn" runat="server" />
    <asp:Repeater ID="Repeater1" runat="server">
        <ItemTemplate><a href="InfoList.aspx?id=<%# Eval("ID") %>"><%# HttpUtility.HtmlEncode(Eval("Name") + "") %></a> </ItemTemplate>
    </asp:Repeater>
    <asp:Repeater ID="Repeater2" runat="server">
        <ItemTemplate><li><%# HttpUtility.HtmlEncode(Eval("NewsTitle") + "") %></li></ItemTemplate>
    </asp:Repeater>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
    <asp:Repeater ID="Repeater3" runat="server">
        <ItemTemplate><li><%# HttpUtility.HtmlEncode(Eval("NewsTitle") + "") %></li></ItemTemplate>
    </asp:Repeater>
</asp:Content>
