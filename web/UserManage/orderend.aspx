<%@ Page Language="C#" MasterPageFile="~/Master/Users.master" AutoEventWireup="true" Inherits="orderend" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <p>充值成功：<%= total %> 积分，<%= totalprice %> 元</p>
</asp:Content>
