<%@ Page Language="C#" MasterPageFile="~/Master/Index.master" AutoEventWireup="true" Inherits="Share" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<div class="share"></div>
</asp:Content>
