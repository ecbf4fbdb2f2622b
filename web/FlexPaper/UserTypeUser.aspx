<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="FlexPaper_UserTypeUser" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    <asp:Label ID="labelName" runat="server" />
    <asp:DropDownList ID="DropDownListPageSize" runat="server"><asp:ListItem Value="10">10</asp:ListItem><asp:ListItem Value="20">20</asp:ListItem><asp:ListItem Value="50">50</asp:ListItem></asp:DropDownList>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
    <asp:TextBox ID="txtName" runat="server" />
    <asp:Repeater ID="rpAwards" runat="server" OnItemCommand="rpAwards_ItemCommand">
        <ItemTemplate><div><%# HttpUtility.HtmlEncode(Eval("UserName") + "") %> <asp:LinkButton runat="server" CommandName="del2" CommandArgument='<%# HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(Eval("ID") + "")) %>'>移除</asp:LinkButton></div></ItemTemplate>
    </asp:Repeater>
    <asp:Button ID="btnQuery1" runat="server" Text="每页条数" OnClick="btnQuery1_Click" />
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
</asp:Content>
