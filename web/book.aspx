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
    <uc:BookRel ID="BookRel1" runat="server" />
    <asp:Repeater ID="rpFlexPaper" runat="server">
        <ItemTemplate><a href="p-<%# Eval("ID") %>.html"><%# HttpUtility.HtmlEncode(Eval("Title") + "") %></a><br /></ItemTemplate>
    </asp:Repeater>
</asp:Content>
