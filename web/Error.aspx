<%@ Page Language="C#" MasterPageFile="~/Master/Index.master" AutoEventWireup="true" Inherits="Error" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <div class="error"><asp:Label ID="LabelErrorInfo" runat="server" /></div>
</asp:Content>
