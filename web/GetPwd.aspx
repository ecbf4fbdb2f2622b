<%@ Page Language="C#" MasterPageFile="~/Master/Default.master" AutoEventWireup="true" Inherits="GetPwd" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <p>用户名：<asp:TextBox ID="txtName" runat="server" /></p>
    <p>Email：<asp:TextBox ID="txtEmail" runat="server" /></p>
    <asp:Button ID="btnSave" runat="server" Text="找回密码" OnClick="btnSave_Click" />
</asp:Content>
