<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="SystemManage_ClearCache" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    <asp:Label ID="LabelMsg" runat="server" />
    <asp:Button ID="btnClearCache" runat="server" Text="更新缓存" OnClick="btnClearCache_Click" />
</asp:Content>
