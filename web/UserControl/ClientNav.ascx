<%@ Control Language="C#" AutoEventWireup="true" Inherits="UserControl_ClientNav" %>
<div class="clientnav"><asp:Literal ID="litNav" runat="server" /></div>
