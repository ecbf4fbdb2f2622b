<%@ Page Language="C#" MasterPageFile="~/Master/Index.master" AutoEventWireup="true" Inherits="UserActive" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:Repeater ID="Repeater2" runat="server">
        <HeaderTemplate><ul class="useractive"></HeaderTemplate>
        <ItemTemplate><li><a href="User.aspx?id=<%# EncryptID(Eval("UserID").ToString()) %>"><%# HttpUtility.HtmlEncode(Eval("UserName") + "") %></a>
            <%# GetType(Eval("Type")) %> <%# Eval("Score") %> <%# GetDateString(Eval("CreateTime")) %></li></ItemTemplate>
        <FooterTemplate></ul></FooterTemplate>
    </asp:Repeater>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
</asp:Content>
