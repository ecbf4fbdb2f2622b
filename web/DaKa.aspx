<%@ Page Language="C#" MasterPageFile="~/Master/Default.master" AutoEventWireup="true" Inherits="DaKa" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <p>打卡人次：<asp:Label ID="LabelTotal" runat="server" /></p>
    <asp:Repeater ID="Repeater2" runat="server">
        <HeaderTemplate><ul class="daka"></HeaderTemplate>
        <ItemTemplate><li><a href="user.aspx?id=<%# EncryptID(Eval("UserID").ToString()) %>"><%# HttpUtility.HtmlEncode(Eval("UserName") + "") %></a> <%# Eval("CreateTime", "{0:yyyy-MM-dd HH:mm}") %> +<%# Eval("Score") %></li></ItemTemplate>
        <FooterTemplate></ul></FooterTemplate>
    </asp:Repeater>
</asp:Content>
