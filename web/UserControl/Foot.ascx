<%@ Control Language="C#" AutoEventWireup="true" Inherits="UserControl_Foot" %>
<div class="foot">&copy; <%= HttpUtility.HtmlEncode(Global.WebSite_Name()) %></div>
