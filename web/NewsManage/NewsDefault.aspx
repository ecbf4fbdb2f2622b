<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="NewsManage_NewsDefault" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <a href="../News/NewsList.aspx?f=-1">公告</a> | <a href="../News/NewsList.aspx?f=-10">帮助</a> | <a href="../NewsCategory.aspx">新闻分类</a> | <a href="../News/SiteConfig.aspx">站点设置</a> | <a href="../News/WebClause.aspx">服务条款</a> | <a href="../News/EmailTemplate.aspx">邮件模板</a>
    <uc:PermValidator ID="PermValidator1" runat="server" />
</asp:Content>
