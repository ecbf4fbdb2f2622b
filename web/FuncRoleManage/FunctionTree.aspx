<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="FuncRoleManage_FunctionTree" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    根节点名称：<asp:TextBox ID="txtRootName" runat="server" />
    <asp:Button ID="btnSubmit" runat="server" Text="修改" OnClick="btnSubmit_Click" />
    <asp:TreeView ID="tvMenus" runat="server" />
</asp:Content>
