<%@ Page Language="C#" MasterPageFile="~/Master/Users.master" AutoEventWireup="true" Inherits="FlexPaper_EditDeal" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:Button ID="btnSubmit" runat="server" Text="保存" OnClick="btnSubmit_Click" />
    <asp:Button ID="benCancel" runat="server" Text="benCancel" OnClick="benCancel_Click" />
</asp:Content>
