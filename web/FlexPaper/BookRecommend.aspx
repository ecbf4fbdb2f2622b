<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="FlexPaper_BookRecommend" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:DropDownList ID="DropDownListPageSize" runat="server"><asp:ListItem Value="10">10</asp:ListItem><asp:ListItem Value="20">20</asp:ListItem><asp:ListItem Value="50">50</asp:ListItem></asp:DropDownList>
    <asp:Button ID="btnQuery1" runat="server" Text="每页条数" OnClick="btnQuery1_Click" />
    文档名称 <asp:TextBox ID="txtFlexPaperName" runat="server" />
    日期 <asp:TextBox ID="txtStartDate" runat="server" /> - <asp:TextBox ID="txtEndDate" runat="server" />
    <asp:DropDownList ID="DropDownListCategory" runat="server" />
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
    <asp:Repeater ID="rpFlexPaper" runat="server" OnItemCommand="rpFlexPaper_ItemCommand">
        <ItemTemplate><div>
            <%# HttpUtility.HtmlEncode(Eval("Title") + "") %> | <%# Eval("CreateTime") %>
            <asp:LinkButton runat="server" CommandName="del" CommandArgument='<%# Eval("ID") %>'>移除</asp:LinkButton>
        </div></ItemTemplate>
    </asp:Repeater>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
    <input type="hidden" id="hiddenSelect" runat="server" />
    <input type="hidden" id="hiddenhaveSelected" runat="server" />
    <asp:Button ID="Button2" runat="server" Text="移除所选" OnClick="btnDelete_Click" />
</asp:Content>
