<%@ Page Language="C#" MasterPageFile="~/Master/Index.master" AutoEventWireup="true" Inherits="InfoView" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<% if (newsInfo != null) { %>
    <h1><%= HttpUtility.HtmlEncode(newsInfo.NewsTitle) %></h1>
    <div class="content"><%= Server.HtmlDecode(newsInfo.NewsContent).Replace("@black@", Global.BlackWordReplaceText()).Replace("_ueditor_page_break_tag_", "î").Split('î')[AspNetPager2.CurrentPageIndex - 1] %></div>
<% } %>
    <webdiyer:AspNetPager ID="AspNetPager2" runat="server" PageSize="1" OnPageChanged="AspNetPager2_PageChanged" />
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel1" runat="server"><ContentTemplate>
    <asp:Repeater ID="DataList2" runat="server" OnItemDataBound="rpList_ItemDataBound" OnItemCommand="repList_DataCommand">
        <ItemTemplate><div class="comment">
            <asp:HiddenField ID="hdnID_c" runat="server" Value='<%# Eval("ID") %>' />
            <%# HttpUtility.HtmlEncode(Eval("Message") + "") %> <asp:Literal ID="LiteralZan" runat="server" Text='<%# Eval("Zan") %>' />
            <asp:LinkButton runat="server" CommandName="zan" CommandArgument='<%# Eval("ID") %>'>赞</asp:LinkButton>
            <asp:LinkButton ID="LinkButton1" runat="server" CommandName="reply" CommandArgument='<%# Eval("ID") %>'>回复</asp:LinkButton>
            <asp:Repeater ID="DataList3" runat="server"><ItemTemplate><div class="reply"><%# HttpUtility.HtmlEncode(Eval("Message") + "") %></div></ItemTemplate></asp:Repeater>
            <asp:PlaceHolder ID="ph1" runat="server" Visible="false">
                <textarea id="textareaComment1" runat="server"></textarea>
                <asp:LinkButton runat="server" CommandName="ping" CommandArgument='<%# Eval("ID") %>'>提交</asp:LinkButton>
            </asp:PlaceHolder>
        </div></ItemTemplate>
    </asp:Repeater>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" OnPageChanged="AspNetPager1_PageChanged" />
    <textarea id="textareaComment" runat="server"></textarea>
    <asp:Button ID="btnAddAward" runat="server" Text="发表评论" OnClick="btnAddAward_Click" />
    </ContentTemplate></asp:UpdatePanel>
    <asp:Repeater ID="Repeater2" runat="server">
        <HeaderTemplate><ul class="news"></HeaderTemplate>
        <ItemTemplate><li><a href="InfoView.aspx?id=<%# Eval("NewsID") %>"><%# HttpUtility.HtmlEncode(Eval("NewsTitle") + "") %></a></li></ItemTemplate>
        <FooterTemplate></ul></FooterTemplate>
    </asp:Repeater>
</asp:Content>
