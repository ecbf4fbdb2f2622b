<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="News_WebClause" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    <textarea id="txtContent" runat="server" cols="80" rows="8"></textarea>
    <asp:Button ID="subbutton" runat="server" Text="保存" OnClick="subbutton_Click" />
</asp:Content>
