<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="FlexPaper_UsersLevelVisit" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
    <asp:Repeater ID="rpAwards" runat="server">
        <ItemTemplate><div><%# HttpUtility.HtmlEncode(Eval("Name") + "") %></div></ItemTemplate>
    </asp:Repeater>
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
</asp:Content>
