<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="SystemManage_ADDataEdit" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    <asp:HiddenField ID="hidID" runat="server" />
    <asp:Label ID="lblAlert" runat="server" />
    栏目：<asp:Label ID="lblColumn" runat="server" />
    <br />标题<asp:TextBox ID="txtTitle" runat="server" />
    链接<asp:TextBox ID="txtUrl" runat="server" />
    <asp:Button ID="btnEdit" runat="server" Text="保存" OnClick="btnEdit_Click" />
</asp:Content>
