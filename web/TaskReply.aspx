<%@ Page Language="C#" MasterPageFile="~/Master/Default.master" AutoEventWireup="true" Inherits="TaskReply" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:Repeater ID="Repeater1" runat="server">
        <ItemTemplate><a href="task-<%# Eval("ID") %>-1.html"><%# HttpUtility.HtmlEncode(Eval("Name") + "") %></a> </ItemTemplate>
    </asp:Repeater>
    <% if (newsInfo != null) { %>
    <h2><%= HttpUtility.HtmlEncode(newsInfo.NewsTitle) %></h2>
    <div><%= Server.HtmlDecode(newsInfo.NewsContent + "").Replace("@black@", Global.BlackWordReplaceText()) %></div>
    <% } %>
    <webdiyer:AspNetPager ID="AspNetPager2" runat="server" PageSize="1" OnPageChanged="AspNetPager2_PageChanged" />
    <asp:Repeater ID="Repeater3" runat="server" OnItemCommand="repList_ItemCommand2">
        <ItemTemplate><div class="answer">最佳答案：<%# HttpUtility.HtmlEncode(Eval("Message") + "") %></div></ItemTemplate>
    </asp:Repeater>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server">
        <ContentTemplate>
            <asp:Repeater ID="DataList2" runat="server" OnItemDataBound="rpList_ItemDataBound" OnItemCommand="repList_DataCommand">
                <ItemTemplate><div class="reply">
                    <asp:HiddenField ID="hdnID_c" runat="server" Value='<%# Eval("ID") %>' />
                    <asp:HiddenField ID="hiddenUserID" runat="server" Value='<%# Eval("FromUserID") %>' />
                    <%# HttpUtility.HtmlEncode(Eval("Message") + "") %> <%# Eval("CreateTime", "{0:yyyy-MM-dd HH:mm}") %>
                    赞(<asp:Literal ID="LiteralZan" runat="server" Text='<%# Eval("Zan") %>' />)
                    <asp:LinkButton ID="LinkButtonZan" runat="server" CommandName="zan" CommandArgument='<%# Eval("ID") %>'>赞同</asp:LinkButton>
                    <asp:LinkButton ID="LinkButton1" runat="server" CommandName="reply" CommandArgument='<%# Eval("ID") %>'>回复</asp:LinkButton>
                    <asp:LinkButton ID="LinkButtonRight" runat="server" CommandName="setright" CommandArgument='<%# Eval("ID") %>'>设为答案</asp:LinkButton>
                    <asp:Repeater ID="DataList3" runat="server">
                        <ItemTemplate><div class="sub"><%# HttpUtility.HtmlEncode(Eval("Message") + "") %></div></ItemTemplate>
                    </asp:Repeater>
                    <asp:PlaceHolder ID="ph1" runat="server" Visible="false">
                        <textarea id="textareaComment1" runat="server"></textarea>
                        <asp:LinkButton ID="LinkButtonPing" runat="server" CommandName="ping" CommandArgument='<%# Eval("ID") %>'>提交</asp:LinkButton>
                    </asp:PlaceHolder>
                </div></ItemTemplate>
            </asp:Repeater>
        </ContentTemplate>
    </asp:UpdatePanel>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="10" OnPageChanged="AspNetPager1_PageChanged" />
    <textarea id="textareaComment" runat="server"></textarea>
    <asp:Button ID="btnAddAward" runat="server" Text="发表回答" OnClick="btnAddAward_Click" />
    <asp:Repeater ID="Repeater2" runat="server">
        <ItemTemplate><li><a href="TaskReply.aspx?id=<%# Eval("NewsID") %>"><%# HttpUtility.HtmlEncode(Eval("NewsTitle") + "") %></a></li></ItemTemplate>
    </asp:Repeater>
</asp:Content>
