<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="SystemManage_SystemDefault" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <a href="ADTypeList.aspx">广告管理</a> | <a href="ClearCache.aspx">更新缓存</a> | <a href="../MMLogs/MLogsList.aspx">操作日志</a> | <a href="../MMLogs/UserReport.aspx">用户报表</a>
    <uc:PermValidator ID="PermValidator1" runat="server" />
</asp:Content>
