<%@ Page Language="C#" MasterPageFile="~/Master/Users.master" AutoEventWireup="true" Inherits="ChangeAuthPwd" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:Button ID="btnSubmit" runat="server" Text="提交" OnClick="btnSubmit_Click" />
</asp:Content>
