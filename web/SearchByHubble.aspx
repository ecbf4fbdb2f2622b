<%@ Page Language="C#" MasterPageFile="~/Master/Index.master" AutoEventWireup="true" Inherits="SearchByHubble" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:DropDownList ID="DropDownListSearchType" runat="server">
        <asp:ListItem Value="0">全部</asp:ListItem>
        <asp:ListItem Value="1">标题</asp:ListItem>
    </asp:DropDownList>
    <asp:DropDownList ID="DropDownListSort" runat="server">
        <asp:ListItem Value="score">相关度</asp:ListItem>
    </asp:DropDownList>
    <asp:RadioButtonList ID="radionbuttonlist" runat="server" AutoPostBack="true" OnSelectedIndexChanged="radionbuttonlist_SelectedIndexChanged">
        <asp:ListItem Value="0" Selected="True">全部</asp:ListItem>
        <asp:ListItem Value="1">我的</asp:ListItem>
    </asp:RadioButtonList>
    <input type="hidden" id="hiddensorttype" runat="server" value="CreateDate" />
    <input type="hidden" id="hiddenSortAsc" runat="server" value="desc" />
    <input type="hidden" id="hiddenType" runat="server" value="0" />
    <asp:Button ID="btnQuery" runat="server" Text="搜索" OnClick="btnQuery_Click" />
    <asp:Button ID="btnSort" runat="server" Text="排序" OnClick="Sort_Click" />
    <asp:Label ID="LabelDuration" runat="server" />
    <asp:Repeater ID="rpFlexPaper" runat="server" OnItemCommand="rpFlexPaper_ItemCommand">
        <HeaderTemplate><ul class="docs"></HeaderTemplate>
        <ItemTemplate><li><%# HttpUtility.HtmlEncode(Eval("Title") + "") %></li></ItemTemplate>
        <FooterTemplate></ul></FooterTemplate>
    </asp:Repeater>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="10" OnPageChanged="AspNetPager1_PageChanged" />
</asp:Content>
