<%@ Page Language="C#" MasterPageFile="~/Master/View1.master" AutoEventWireup="true" Inherits="book" %>
<%@ Register Src="~/UserControl/AD.ascx" TagName="AD" TagPrefix="uc" %>
<%@ Register Src="~/UserControl/BookRel.ascx" TagName="BookRel" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <p><asp:Literal ID="Literalnav" runat="server" /></p>
    <uc:AD ID="AD1" runat="server" />
    <% if (FlexPaperEditor != null) { %>
    <h1><%= HttpUtility.HtmlEncode(FlexPaperEditor.Title) %></h1>
    <p><%= HttpUtility.HtmlEncode(FlexPaperEditor.Description + "") %></p>
    <% } %>
    <asp:Label ID="labelTime" runat="server" />
    <asp:TreeView ID="tvMenus" runat="server" />
    <uc:AD ID="AD2" runat="server" />
    <input type="hidden" id="HiddenTotal" runat="server" />
    <div class="comment"><asp:Literal ID="LiteralComment" runat="server" /></div>
    <% if (FlexPaperEditor != null) { %>
    <p>评分：<%= FlexPaperEditor.BookScore.ToString("N1") %>（<%= FlexPaperEditor.ScoreCount %>）
        <% if (FlexPaperEditor.RepeatID == 0) for (int score = 1; score <= 5; score++) { %><input type="button" value="<%= score %>" onclick="Post('docid=<%= _id %>&amp;score=<%= score %>')" /><% } %></p>
    <textarea id="Remark" rows="4" cols="60"></textarea>
    <input type="button" value="发表评论" onclick="Post('bid=<%= _id %>&amp;Remark=' + encodeURIComponent(document.getElementById('Remark').value))" />
    <script type="text/javascript">
        // the page answers a posted score or comment by itself; then it is shown again with it
        function Post(data) {
            var request = new XMLHttpRequest();
            request.open("POST", "book.aspx", false);
            request.setRequestHeader("Content-Type", "application/x-www-form-urlencoded");
            request.send(data);
            location.reload();
        }
    </script>
    <% } %>
    <uc:BookRel ID="BookRel1" runat="server" />
    <asp:Repeater ID="rpFlexPaper" runat="server">
        <ItemTemplate><a href="p-<%# Eval("ID") %>.html"><%# HttpUtility.HtmlEncode(Eval("Title") + "") %></a><br /></ItemTemplate>
    </asp:Repeater>
</asp:Content>
