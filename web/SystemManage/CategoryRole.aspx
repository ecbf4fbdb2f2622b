<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="SystemManage_CategoryRole" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:HiddenField ID="HiddenCateList" runat="server" />
    <asp:TreeView ID="tvMenus" runat="server" />
    <asp:DropDownList ID="DropDownListType1" runat="server" OnSelectedIndexChanged="DropDownListType1_SelectedIndexChanged" AutoPostBack="true" />
    <asp:Button ID="btnEdit" runat="server" Text="btnEdit" OnClick="btnEdit_Click" />
</asp:Content>
