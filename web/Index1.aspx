<%@ Page Language="C#" MasterPageFile="~/Master/Index.master" AutoEventWireup="true" Inherits="Index1" %>
<%@ Register Src="~/UserControl/AD.ascx" TagName="AD" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <input type="hidden" id="HiddenBookCount" runat="server" value="10" />
    <input type="hidden" id="HiddenBookCount2" runat="server" value="10" />
    <input type="hidden" id="HiddenNewsCount" runat="server" value="8" />
    <uc:AD ID="AD1" runat="server" />
    <div class="flash">
    <% foreach (int i in images.Keys) { %>
        <a href="<%= imageUrl[i] %>" target="_blank"><img src="<%= images[i] %>" alt="<%= HttpUtility.HtmlAttributeEncode(imageTitle[i]) %>" /></a>
    <% } %>
    </div>
    <uc:AD ID="AD2" runat="server" />
    <h3>公告</h3>
    <asp:Repeater ID="Repeater2" runat="server">
        <ItemTemplate><li><a href="HelpList.aspx?id=<%# Eval("NewsID") %>"><%# HttpUtility.HtmlEncode(Eval("NewsTitle") + "") %></a></li></ItemTemplate>
    </asp:Repeater>
    <asp:Repeater ID="Repeater1" runat="server" />
    <asp:Repeater ID="Repeater7" runat="server" />
    <asp:Repeater ID="Repeater8" runat="server" />
    <asp:Repeater ID="Repeaterzt" runat="server" />
    <uc:AD ID="AD3" runat="server" />
    <uc:AD ID="AD4" runat="server" />
</asp:Content>
