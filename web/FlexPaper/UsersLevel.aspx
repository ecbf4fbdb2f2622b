<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="FlexPaper_UsersLevel" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    <asp:TextBox ID="txtName" runat="server" />
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
    <asp:Repeater ID="rpAwards" runat="server" OnItemCommand="rpAwards_ItemCommand">
        <ItemTemplate><div><%# HttpUtility.HtmlEncode(Eval("Name") + "") %> <%# Eval("VipLevel") %> <a href='UsersLevelEdit.aspx?id=<%# HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(Eval("ID") + "")) %>'>编辑</a> <a href='UsersLevelVisit.aspx?id=<%# Eval("ID") %>'>用户</a> <asp:LinkButton runat="server" CommandName="del" CommandArgument='<%# HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(Eval("ID") + "")) %>'>删除</asp:LinkButton></div></ItemTemplate>
    </asp:Repeater>
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
</asp:Content>
