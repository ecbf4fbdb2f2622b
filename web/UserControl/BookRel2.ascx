<%@ Control Language="C#" AutoEventWireup="true" Inherits="UserControl_BookRel2" %>
<div class="bookrel2"><h3><%= HttpUtility.HtmlEncode(_title) %></h3></div>
