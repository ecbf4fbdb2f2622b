<%@ Control Language="C#" AutoEventWireup="true" Inherits="UserControl_TopMenu" %>
<asp:Repeater ID="rpTopMenu" runat="server">
    <HeaderTemplate><ul class="topmenu"></HeaderTemplate>
    <ItemTemplate><li><a href="<%# serverPath + Eval("URL") %>" class="<%# ((string)Eval("URL")).ToLower() == currentUrl ? "current" : "" %>"><%# Eval("FunctionName") %></a></li></ItemTemplate>
    <FooterTemplate></ul></FooterTemplate>
</asp:Repeater>
