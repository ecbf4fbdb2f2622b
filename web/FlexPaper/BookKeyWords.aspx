<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="FlexPaper_BookKeyWords" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:DropDownList ID="DropDownListPageSize" runat="server"><asp:ListItem Value="10">10</asp:ListItem><asp:ListItem Value="20">20</asp:ListItem><asp:ListItem Value="50">50</asp:ListItem></asp:DropDownList>
    <asp:Button ID="btnQuery1" runat="server" Text="每页条数" OnClick="btnQuery1_Click" />
    <asp:DropDownList ID="DropDownListSort" runat="server" AutoPostBack="true" OnSelectedIndexChanged="category_SelectedChanged"><asp:ListItem Value="Sequence asc,ID desc">序号</asp:ListItem><asp:ListItem Value="CreateTime desc">时间</asp:ListItem></asp:DropDownList>
    关键词 <asp:TextBox ID="txtFlexPaperName" runat="server" />
    日期 <asp:TextBox ID="txtStartDate" runat="server" /> - <asp:TextBox ID="txtEndDate" runat="server" />
    <asp:DropDownList ID="DropDownListFlag" runat="server" AutoPostBack="true" OnSelectedIndexChanged="category_SelectedChanged" />
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
    <asp:Repeater ID="rpFlexPaper" runat="server" OnItemCommand="rpFlexPaper_ItemCommand">
        <ItemTemplate><div>
            <asp:HiddenField ID="HiddenField1" runat="server" Value='<%# Eval("ID") %>' />
            <%# HttpUtility.HtmlEncode(Eval("Name") + "") %> | <%# Eval("CreateTime") %>
            <asp:TextBox ID="txtOrder" runat="server" Text='<%# Eval("Sequence") %>' />
            <asp:LinkButton runat="server" CommandName="set" CommandArgument='<%# Eval("ID") %>'>排序</asp:LinkButton>
            <asp:LinkButton runat="server" CommandName="pass" CommandArgument='<%# Eval("ID") %>'>审核</asp:LinkButton>
            <asp:LinkButton runat="server" CommandName="cal2" CommandArgument='<%# Eval("ID") %>'>取消审核</asp:LinkButton>
            <asp:LinkButton runat="server" CommandName="pass1" CommandArgument='<%# Eval("ID") %>'>推荐</asp:LinkButton>
            <asp:LinkButton runat="server" CommandName="cal" CommandArgument='<%# Eval("ID") %>'>取消推荐</asp:LinkButton>
            <asp:LinkButton runat="server" CommandName="del" CommandArgument='<%# Eval("ID") %>'>删除</asp:LinkButton>
        </div></ItemTemplate>
    </asp:Repeater>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
    <input type="hidden" id="hiddenSelect" runat="server" />
    <input type="hidden" id="hiddenhaveSelected" runat="server" />
    <asp:Button ID="Button3" runat="server" Text="保存排序" OnClick="btnSubmit_Click" />
    <asp:Button ID="Button1" runat="server" Text="审核所选" OnClick="btnPass_Click" />
    <asp:Button ID="Button4" runat="server" Text="取消审核" OnClick="btnPass2_Click" />
    <asp:Button ID="Button2" runat="server" Text="删除所选" OnClick="btnDelete_Click" />
    <asp:Button ID="Button5" runat="server" Text="取消推荐" OnClick="btnDelete2_Click" />
</asp:Content>
