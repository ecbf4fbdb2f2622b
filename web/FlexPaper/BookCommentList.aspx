<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="FlexPaper_BookCommentList" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:DropDownList ID="DropDownListPageSize" runat="server"><asp:ListItem Value="10">10</asp:ListItem><asp:ListItem Value="20">20</asp:ListItem><asp:ListItem Value="50">50</asp:ListItem></asp:DropDownList>
    <asp:Button ID="btnQuery1" runat="server" Text="每页条数" OnClick="btnQuery1_Click" />
    日期 <asp:TextBox ID="txtStartDate" runat="server" /> - <asp:TextBox ID="txtEndDate" runat="server" />
    内容 <asp:TextBox ID="TextBox1" runat="server" /> 用户 <asp:TextBox ID="TextBox2" runat="server" />
    <asp:DropDownList ID="DropDownListFlag" runat="server"><asp:ListItem Value="0">已审核</asp:ListItem><asp:ListItem Value="1">未审核</asp:ListItem></asp:DropDownList>
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
    <asp:Repeater ID="rpAwards" runat="server" OnItemCommand="rpAwards_ItemCommand">
        <ItemTemplate><div>
            <%# HttpUtility.HtmlEncode(Eval("title") + "") %> | <%# HttpUtility.HtmlEncode(Eval("username") + "") %> | <%# HttpUtility.HtmlEncode(Eval("Message") + "") %> | <%# Eval("CreateTime") %>
            <asp:LinkButton runat="server" CommandName="del" CommandArgument='<%# Eval("ID") %>'>删除</asp:LinkButton>
            <asp:LinkButton runat="server" CommandName="redeal" CommandArgument='<%# Eval("ID") %>'>恢复</asp:LinkButton>
        </div></ItemTemplate>
    </asp:Repeater>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
    <input type="hidden" id="hiddenSelect" runat="server" />
    <input type="hidden" id="hiddenhaveSelected" runat="server" />
    <asp:Button ID="ButtonPass" runat="server" Text="审核所选" OnClick="btnPass_Click" />
    <asp:Button ID="Button2" runat="server" Text="删除所选" OnClick="btnDelete_Click" />
</asp:Content>
