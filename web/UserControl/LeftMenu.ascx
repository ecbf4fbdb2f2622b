<%@ Control Language="C#" AutoEventWireup="true" Inherits="UserControl_LeftMenu" %>
<asp:Repeater ID="rpFlexPaper" runat="server" OnItemDataBound="rpSubMenu_ItemDataBound">
    <HeaderTemplate><ul class="leftmenu"></HeaderTemplate>
    <ItemTemplate>
        <li><span><%# Eval("FunctionName") %></span>
        <asp:Repeater ID="rpThirdMenu" runat="server">
            <HeaderTemplate><ul></HeaderTemplate>
            <ItemTemplate><li><a href="<%# serverPath + Eval("URL") %>"><%# Eval("FunctionName") %></a></li></ItemTemplate>
            <FooterTemplate></ul></FooterTemplate>
        </asp:Repeater></li>
    </ItemTemplate>
    <FooterTemplate></ul></FooterTemplate>
</asp:Repeater>
