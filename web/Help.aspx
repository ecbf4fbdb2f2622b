<%@ Page Language="C#" MasterPageFile="~/Master/Index.master" AutoEventWireup="true" Inherits="Help" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<div class="help"></div>
</asp:Content>
