<%@ Page Language="C#" MasterPageFile="~/Master/Users.master" AutoEventWireup="true" Inherits="ordercardend" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <p>充值卡 <%= totalprice %> 元，获得 <%= totalprice2 %> 积分</p>
</asp:Content>
