<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="FlexPaper_BookDefault" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">

</asp:Content>
