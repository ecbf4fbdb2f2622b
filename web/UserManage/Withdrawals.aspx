<%@ Page Language="C#" MasterPageFile="~/Master/Users.master" AutoEventWireup="true" Inherits="UserManage_Withdrawals" %>
<%@ Register Assembly="Dalrizo.WebControls" Namespace="Dalrizo.WebControls" TagPrefix="bm" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:DropDownList ID="DropDownListBankList" runat="server"></asp:DropDownList>
    <asp:HyperLink ID="linkRefreshVerifierCode" runat="server" />
    <bm:BmImageVerifier ID="BmImageVerifier1" runat="server" />
    <asp:TextBox ID="txtScore" runat="server" />
    <asp:TextBox ID="TextBoxPwd" runat="server" TextMode="Password" />
    <asp:TextBox ID="txtBankCard" runat="server" />
    <asp:TextBox ID="txtBankCardUserName" runat="server" />
    <asp:TextBox ID="textBoxVarifierCode" runat="server" />
    <asp:TextBox ID="txtBankCardMobile" runat="server" />
    <asp:Button ID="btnModify" runat="server" Text="保存" OnClick="btnModify_Click" />
</asp:Content>
