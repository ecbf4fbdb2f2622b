<%@ Page Language="C#" MasterPageFile="~/Master/Index.master" AutoEventWireup="true" Inherits="Services" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<div class="services"></div>
</asp:Content>
