<%@ Page Language="C#" MasterPageFile="~/Master/Users.master" AutoEventWireup="true" Inherits="UserManage_BookList" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:TextBox ID="txtFlexPaperName" runat="server" />
    <asp:DropDownList ID="DropDownListStatus" runat="server"><asp:ListItem Value="-1">全部</asp:ListItem><asp:ListItem Value="1">已转换</asp:ListItem><asp:ListItem Value="0">未转换</asp:ListItem></asp:DropDownList>
    <asp:TextBox ID="txtStartDate" runat="server" />
    <asp:TextBox ID="txtEndDate" runat="server" />
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
    <asp:Repeater ID="rpFlexPaper" runat="server" OnItemCommand="rpFlexPaper_ItemCommand">
        <ItemTemplate><div><%# HttpUtility.HtmlEncode(Eval("Title") + "") %> <asp:LinkButton runat="server" CommandName="pass" CommandArgument='<%# Eval("ID") + ";" + Eval("UserID") %>'>通过</asp:LinkButton><asp:LinkButton runat="server" CommandName="refuse" CommandArgument='<%# Eval("ID") %>'>拒绝</asp:LinkButton><asp:LinkButton runat="server" CommandName="del" CommandArgument='<%# Eval("ID") + ";" + Eval("UserID") + ";" + Eval("TempFileName") %>'>删除</asp:LinkButton></div></ItemTemplate>
    </asp:Repeater>
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
</asp:Content>
