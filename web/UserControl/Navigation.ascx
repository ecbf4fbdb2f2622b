<%@ Control Language="C#" AutoEventWireup="true" Inherits="UserControl_Navigation" %>
<div class="navigation"><asp:Label ID="lblSysName" runat="server" /> <asp:Label ID="lblFuncName" runat="server" /></div>
