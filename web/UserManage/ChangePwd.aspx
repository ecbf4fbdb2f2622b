<%@ Page Language="C#" MasterPageFile="~/Master/Users.master" AutoEventWireup="true" Inherits="UserManage_ChangePwd" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:TextBox ID="txtOldPwd" runat="server" TextMode="Password" />
    <asp:TextBox ID="txtNewPwd" runat="server" TextMode="Password" />
    <asp:TextBox ID="txtCfmPwd" runat="server" TextMode="Password" />
    <asp:Button ID="btnSubmit" runat="server" Text="提交" OnClick="btnSubmit_Click" />
    <asp:Panel ID="Panel1" runat="server" />
</asp:Content>
