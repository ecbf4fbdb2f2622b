<%@ Page Language="C#" MasterPageFile="~/Master/PopDefault.master" AutoEventWireup="true" Inherits="FlexPaper_UserSelect" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:TextBox ID="txtName" runat="server" />
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
    <asp:Repeater ID="rpAwards" runat="server">
        <ItemTemplate><div><%# HttpUtility.HtmlEncode(Eval("UserName") + "") %> <%# HttpUtility.HtmlEncode(Eval("Name") + "") %></div></ItemTemplate>
    </asp:Repeater>
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
</asp:Content>
