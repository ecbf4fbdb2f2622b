<%@ Page Language="C#" MasterPageFile="~/Master/Users.master" AutoEventWireup="true" Inherits="FlexPaper_BookFavorites" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:TextBox ID="txtAwardName" runat="server" />
    <asp:TextBox ID="txtName" runat="server" />
    <asp:HiddenField ID="HiddenFolderID" runat="server" />
    <asp:TextBox ID="txtStartDate" runat="server" />
    <asp:TextBox ID="txtEndDate" runat="server" />
    <asp:CheckBox ID="CheckBoxIsShowValid" runat="server" />
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
    <asp:Button ID="btnSubmit" runat="server" Text="保存" OnClick="btnSubmit_Click" />
    <asp:Button ID="btnAddAward" runat="server" Text="添加" OnClick="btnAddAward_Click" />
    <asp:Repeater ID="rpAwards" runat="server" OnItemDataBound="rpList_ItemDataBound" OnItemCommand="rpAwards_ItemCommand">
        <ItemTemplate><div>
            <%# HttpUtility.HtmlEncode(Eval("Title") + "") %> | <%# HttpUtility.HtmlEncode(Eval("CreateDate") + "") %>
            <asp:DropDownList ID="ddlParent" runat="server" />
            <asp:HiddenField ID="hdnFolderID" runat="server" Value='<%# HiddenFolderID.Value %>' />
            <asp:HiddenField ID="hdnID" runat="server" Value='<%# Eval("ID") %>' />
            <asp:HiddenField ID="HiddenFavoritesID" runat="server" Value='<%# Eval("FavoritesID") %>' />
            <asp:LinkButton runat="server" CommandName="del" CommandArgument='<%# EncryptID(Eval("FavoritesID").ToString()) %>'>删除</asp:LinkButton>
        </div></ItemTemplate>
    </asp:Repeater>
    <asp:Repeater ID="rpBookFolder" runat="server">
        <ItemTemplate><div>
            <a href="BookFavorites.aspx?fid=<%# EncryptID(Eval("ID").ToString()) %>"><%# HttpUtility.HtmlEncode(Eval("Name") + "") %></a> | <%# HttpUtility.HtmlEncode(Eval("CreateTime") + "") %>
        </div></ItemTemplate>
    </asp:Repeater>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
</asp:Content>
