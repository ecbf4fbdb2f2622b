<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="NewsManage_NewsView" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    <asp:Literal ID="litNewsContent" runat="server" />
    <asp:Literal ID="litNewsFile" runat="server" />
    <asp:Literal ID="litNewsTitle" runat="server" />
</asp:Content>
