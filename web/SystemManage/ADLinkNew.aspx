<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="SystemManage_ADLinkNew" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    <asp:Label ID="lblAlert" runat="server" />
    栏目：<asp:Label ID="lblColumn" runat="server" />
    <br />标题<asp:TextBox ID="txtTitle" runat="server" />
    链接<asp:TextBox ID="txtUrl" runat="server" />
    <asp:Button ID="btnAdd" runat="server" Text="保存" OnClick="btnAdd_Click" />
</asp:Content>
