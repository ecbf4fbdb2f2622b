<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="UserManage_UserScoreDeal" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    <asp:TextBox ID="txtStartDate" runat="server" />
    <asp:TextBox ID="txtEndDate" runat="server" />
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
    <asp:Repeater ID="rpAwards" runat="server" OnItemCommand="rpAwards_ItemCommand">
        <ItemTemplate><div><%# HttpUtility.HtmlEncode(Eval("UserName") + "") %> <%# Eval("Score") %> <%# HttpUtility.HtmlEncode(Eval("BankName") + "") %> <asp:HiddenField ID="HiddenFieldbankcard" runat="server" Value='<%# Eval("BankCard") %>' /><asp:TextBox ID="TextBoxDesc" runat="server" /> <asp:LinkButton runat="server" CommandName="ResetPassword" CommandArgument='<%# Eval("ID") %>'>通过</asp:LinkButton><asp:LinkButton runat="server" CommandName="rejust" CommandArgument='<%# Eval("ID") %>'>拒绝</asp:LinkButton></div></ItemTemplate>
    </asp:Repeater>
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
</asp:Content>
