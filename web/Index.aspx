<%@ Page Language="C#" MasterPageFile="~/Master/Index.master" AutoEventWireup="true" Inherits="Index" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <h1><%= HttpUtility.HtmlEncode(Global.WebSite_Name()) %></h1>
    <div class="flash">
    <% foreach (int i in images.Keys) { %>
        <a href="<%= imageUrl[i] %>" target="_blank"><img src="<%= images[i] %>" alt="<%= HttpUtility.HtmlAttributeEncode(imageTitle[i]) %>" /></a>
    <% } %>
    </div>
    <asp:Repeater ID="RepeaterDoc" runat="server">
        <HeaderTemplate><ul class="usertop"></HeaderTemplate>
        <ItemTemplate><li><a href="user.aspx?id=<%# EncryptID(Eval("ID").ToString()) %>"><%# HttpUtility.HtmlEncode(Eval("UserName") + "") %></a></li></ItemTemplate>
        <FooterTemplate></ul></FooterTemplate>
    </asp:Repeater>
    <asp:DataList ID="DataList1" runat="server">
        <ItemTemplate><a href="user.aspx?id=<%# EncryptID(Eval("ID").ToString()) %>"><%# HttpUtility.HtmlEncode(Eval("UserName") + "") %></a></ItemTemplate>
    </asp:DataList>
</asp:Content>
