<%@ Page Language="C#" MasterPageFile="~/Master/Default.master" AutoEventWireup="true" Inherits="SearchUser" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <input type="hidden" id="hiddenType" runat="server" />
    <p>找到 <asp:Label ID="LabelrecordNum" runat="server" /> 个用户 <asp:Label ID="LabelDuration" runat="server" /></p>
    <asp:Repeater ID="rpAwards" runat="server">
        <ItemTemplate><div><a href="user.aspx?id=<%# EncryptID(Eval("ID").ToString()) %>"><%# DealTitle(Eval("UserName") + "") %></a> <%# DealDesc(Eval("Mark") + "") %></div></ItemTemplate>
    </asp:Repeater>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
    <asp:DataList ID="DataList3" runat="server">
        <ItemTemplate><a href="user.aspx?id=<%# EncryptID(Eval("ID").ToString()) %>"><%# HttpUtility.HtmlEncode(Eval("UserName") + "") %></a></ItemTemplate>
    </asp:DataList>
</asp:Content>
