<%@ Control Language="C#" AutoEventWireup="true" Inherits="UserControl_AD" %>
<div class="ad">
<% foreach (int i in images.Keys) { if (i > _showCount) break; %>
    <% if (string.IsNullOrEmpty(imageData[i])) { %>
    <a href="<%= imageUrl[i] %>" target="_blank"><img src="<%= images[i] %>" alt="<%= HttpUtility.HtmlAttributeEncode(imageTitle[i]) %>" width="<%= imageWidth[i] %>" height="<%= imageHeight[i] %>" /></a>
    <% } else { %><%= Server.HtmlDecode(imageData[i]) %><% } %>
<% } %>
</div>
