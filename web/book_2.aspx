<%@ Page Language="C#" MasterPageFile="~/Master/Index.master" AutoEventWireup="true" Inherits="book_2" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<%@ Register Src="~/UserControl/AD.ascx" TagName="AD" TagPrefix="uc" %>
<asp:Content ID="ContentHead" ContentPlaceHolderID="Head" runat="server">
    <asp:Literal ID="Literalkeywords" runat="server" />
    <asp:Literal ID="LiteralDescription" runat="server" />
</asp:Content>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <uc:AD ID="AD1" runat="server" />
    <asp:Literal ID="Literalnav" runat="server" />
    <asp:TreeView ID="tvMenus" runat="server" />
    <uc:AD ID="AD2" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel3" runat="server"><ContentTemplate>
        <textarea id="txtkeywords" runat="server"></textarea>
        <asp:Button ID="BtnJs2" runat="server" Text="添加关键字" OnClick="btnAddAward2_Click" />
    </ContentTemplate></asp:UpdatePanel>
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
    <asp:Button ID="Button2" runat="server" Text="发表评论" OnClick="btnAddAward_Click" />
    </ContentTemplate></asp:UpdatePanel>
    <uc:AD ID="AD3" runat="server" />
    <uc:AD ID="AD4" runat="server" />
</asp:Content>
