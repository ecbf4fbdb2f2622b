<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="RoleManage_RoleEdit" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    角色名：<asp:TextBox ID="txtRoleName" runat="server" />
    <asp:Button ID="btnSubmit" runat="server" Text="保存" OnClick="btnSubmit_Click" />
    <asp:Button ID="benCancel" runat="server" Text="取消" OnClick="benCancel_Click" />
</asp:Content>
