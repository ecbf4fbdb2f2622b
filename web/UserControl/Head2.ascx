<%@ Control Language="C#" AutoEventWireup="true" Inherits="UserControl_Head2" %>
<div class="head2">
    <ul class="bookmark"><asp:Literal ID="LiteralM" runat="server" /></ul>
    <ul class="favorites"><asp:Literal ID="LiteralF" runat="server" /></ul>
</div>
