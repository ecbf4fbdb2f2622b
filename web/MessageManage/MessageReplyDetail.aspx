<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="MessageManage_MessageReplyDetail" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    作者：<asp:Literal ID="litAuthor" runat="server" />
    <asp:Literal ID="litContent" runat="server" />
    时间：<asp:Literal ID="litTime" runat="server" />
    <asp:Literal ID="litTop" runat="server" />
    <asp:Button ID="btnBack" runat="server" Text="返回" OnClick="btnBack_Click" />
</asp:Content>
