<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="SystemManage_ADList" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <a href="ADTypeList.aspx">广告类型</a>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
    用户类型<asp:DropDownList ID="DropDownListType1" runat="server" />
    <asp:HiddenField ID="hiddenNodeCode" runat="server" />
    <asp:Label ID="lblAlert" runat="server" />
    栏目：<asp:Label ID="lblColumn" runat="server" />
    分类<asp:ListBox ID="ListBoxLevel21" runat="server" AutoPostBack="true" OnSelectedIndexChanged="category_SelectedChanged" />
    <asp:ListBox ID="ListBoxLevel22" runat="server" AutoPostBack="true" OnSelectedIndexChanged="category_SelectedChanged2" />
    <asp:ListBox ID="ListBoxLevel23" runat="server" AutoPostBack="true" OnSelectedIndexChanged="category_SelectedChanged3" />
    <asp:ListBox ID="ListBoxLevel24" runat="server" AutoPostBack="true" OnSelectedIndexChanged="category_SelectedChanged4" />
    <asp:Repeater ID="rptADList" runat="server" OnItemCommand="rptADList_ItemCommand">
        <ItemTemplate><div>
            <%# HttpUtility.HtmlEncode(Eval("AdName") + "") %> <%# GetImagePath(Eval("ImagePath")) %> <%# GetDisplayInfor(Eval("Flag"), 0) %>
            <asp:TextBox ID="txtOrderID" runat="server" Text='<%# Eval("OrderID") %>' />
            <asp:HiddenField ID="hfListID" runat="server" Value='<%# Eval("ListID") %>' />
            <a href='ADEdit.aspx?id=<%# EnryID(Eval("ListID")) %>'>编辑</a> <a href='ADLog.aspx?id=<%# EnryID(Eval("ListID")) %>'>点击统计</a>
            <asp:LinkButton runat="server" CommandName='<%# GetDisplayInfor(Eval("Flag"), 1) %>' CommandArgument='<%# Eval("ListID") %>'><%# GetDisplayInfor(Eval("Flag"), 1) %></asp:LinkButton>
            <asp:LinkButton runat="server" CommandName="del" CommandArgument='<%# Eval("ListID") %>'>删除</asp:LinkButton>
        </div></ItemTemplate>
    </asp:Repeater>
    <br />名称<asp:TextBox ID="txtAdName" runat="server" />
    从<asp:TextBox ID="txtFrom" runat="server" />
    到<asp:TextBox ID="txtTo" runat="server" />
    <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
    <asp:Button ID="btnAdd" runat="server" Text="添加广告" OnClick="btnAdd_Click" />
    <asp:Button ID="btnConfirm" runat="server" Text="保存排序" OnClick="btnConfirm_Click" />
</asp:Content>
