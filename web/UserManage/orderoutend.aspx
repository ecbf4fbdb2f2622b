<%@ Page Language="C#" MasterPageFile="~/Master/Users.master" AutoEventWireup="true" Inherits="orderoutend" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <p>提现：<%= total %> 积分，<%= totalprice %> 元</p>
</asp:Content>
