<%@ Control Language="C#" AutoEventWireup="true" Inherits="UserControl_BookRel" %>
<asp:Literal ID="LiteralContent" runat="server" />
