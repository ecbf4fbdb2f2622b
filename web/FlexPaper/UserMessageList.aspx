<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="FlexPaper_UserMessageList" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    <asp:TextBox ID="txtStartDate" runat="server" />
    <asp:TextBox ID="txtEndDate" runat="server" />
    <asp:DropDownList ID="DropDownListFlag" runat="server"><asp:ListItem Value="0">已审核</asp:ListItem><asp:ListItem Value="1">未审核</asp:ListItem></asp:DropDownList>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
    <asp:Repeater ID="rpAwards" runat="server" OnItemCommand="rpAwards_ItemCommand">
        <ItemTemplate><div><%# HttpUtility.HtmlEncode(Eval("UserName") + "") %> <%# HttpUtility.HtmlEncode(Eval("Comment") + "") %> <asp:LinkButton runat="server" CommandName="del" CommandArgument='<%# Eval("ID") %>'>删除</asp:LinkButton><asp:LinkButton runat="server" CommandName="redeal" CommandArgument='<%# Eval("ID") %>'>恢复</asp:LinkButton></div></ItemTemplate>
    </asp:Repeater>
    <input type="hidden" id="hiddenSelect" runat="server" />
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
    <asp:Button ID="btnPass" runat="server" Text="审核所选" OnClick="btnPass_Click" />
    <asp:Button ID="btnDelete" runat="server" Text="删除所选" OnClick="btnDelete_Click" />
</asp:Content>
