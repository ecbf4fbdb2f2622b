<%@ Page Language="C#" MasterPageFile="~/Master/Index.master" AutoEventWireup="true" Inherits="LoginIn" %>
<%@ Register Assembly="Dalrizo.WebControls" Namespace="Dalrizo.WebControls" TagPrefix="bm" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:TextBox ID="txtUserName" runat="server" />
    <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" />
    <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="txtPassword" EnableClientScript="false" Display="Dynamic" ErrorMessage="*" />
    <asp:TextBox ID="textBoxVarifierCode" runat="server" />
    <bm:BmImageVerifier ID="BmImageVerifier1" runat="server" />
    <asp:HyperLink ID="linkRefreshVerifierCode" runat="server">换一张</asp:HyperLink>
    <asp:CheckBox ID="autologin" runat="server" />
    <asp:Button ID="btnLogin" runat="server" Text="登录" OnClick="btnLogin_Click" CausesValidation="false" />
</asp:Content>
