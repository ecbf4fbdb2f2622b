<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="MessageManage_MessageDefault" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <a href="Message.aspx?f=0">公告栏</a> | <a href="Message.aspx?f=1">内部留言</a> | <a href="MessageShowList.aspx">留言列表</a> | <a href="MessageList.aspx?f=11">我的消息</a> | <a href="MessageAdd.aspx?f=1">发布</a>
    <uc:PermValidator ID="PermValidator1" runat="server" />
</asp:Content>
