<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="DownLoad_admin" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">

</asp:Content>
