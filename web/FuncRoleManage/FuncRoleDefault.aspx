<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="FuncRoleManage_FuncRoleDefault" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    <a href="FunctionTree.aspx">功能菜单</a> | <a href="FunctionRoleList.aspx">角色权限</a> | <a href="../RoleManage/RoleList.aspx">角色管理</a>
</asp:Content>
