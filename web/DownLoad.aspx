<%@ Page Language="C#" AutoEventWireup="true" Inherits="DownLoad" %>
<!DOCTYPE html>
<html xmlns="http://www.w3.org/1999/xhtml">
<head runat="server">
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
</head>
<body>
<form id="form1" runat="server">
    <% if (FlexPaperEditor != null) { %>
    <h1><%= HttpUtility.HtmlEncode(FlexPaperEditor.Title) %></h1>
    <p><%= HttpUtility.HtmlEncode(FlexPaperEditor.FileName + "") %>：<%= _isrepeat || _isfreedwon ? 0 : FlexPaperEditor.Cost %><%= Global.WebSite_ScoreName() %></p>
    <asp:Button ID="btnDown" runat="server" Text="下载" OnClick="btnDownLoad" />
    <% } %>
</form>
</body>
</html>
