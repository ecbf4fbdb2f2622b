<%@ Page Language="C#" MasterPageFile="~/Master/Index.master" AutoEventWireup="true" Inherits="User" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<% if (curUser != null) { %><h1><%= HttpUtility.HtmlEncode(curUser.UserName) %></h1><% } %>
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:Button ID="BtnJs" runat="server" Text="关注" OnClick="guanzhu_click" />
    <asp:Button ID="btnQuxiao" runat="server" Text="取消关注" OnClick="quxiaoguanzhu_click" />
    <input type="hidden" id="hiddenLevel1" runat="server" value="0" />
    <input type="hidden" id="hiddenLevel2" runat="server" />
    <input type="hidden" id="hiddenLevel3" runat="server" />
    <input type="hidden" id="hiddenViewType" runat="server" value="1" />
    <input type="hidden" id="hiddenGuanzhu" runat="server" />
    <input type="hidden" id="hiddenUserGroup2" runat="server" />
    <asp:LinkButton ID="linkbuttonZiyuan" runat="server" OnClick="linkbuttonZiyuan_Click">资源</asp:LinkButton>
    <asp:LinkButton ID="linkbuttoninfo" runat="server" OnClick="linkbuttonZiyuan_Click">资讯</asp:LinkButton>
    <asp:LinkButton ID="linkbuttonZhuanti" runat="server" OnClick="linkbuttonZiyuan_Click">专题</asp:LinkButton>
    <asp:LinkButton ID="linkbuttonjiaocheng" runat="server" OnClick="linkbuttonZiyuan_Click">教程</asp:LinkButton>
    <asp:LinkButton ID="linkbuttonLiuyan" runat="server" OnClick="linkbuttonZiyuan_Click">留言</asp:LinkButton>
    <asp:LinkButton ID="linkbuttontask" runat="server" OnClick="linkbuttonZiyuan_Click">任务</asp:LinkButton>
    <asp:DataList ID="DataList3" runat="server"><ItemTemplate><div><%# HttpUtility.HtmlEncode(Eval("UserName") + "") %></div></ItemTemplate></asp:DataList>
    <asp:Repeater ID="Repeater12" runat="server"><ItemTemplate><div><%# HttpUtility.HtmlEncode(Eval("Title") + "") %></div></ItemTemplate></asp:Repeater>
    <asp:Repeater ID="Repeater3" runat="server"><ItemTemplate><div><%# HttpUtility.HtmlEncode(Eval("Name") + "") %></div></ItemTemplate></asp:Repeater>
    <asp:Repeater ID="Repeater7" runat="server"><ItemTemplate><div><%# HttpUtility.HtmlEncode(Eval("Title") + "") %></div></ItemTemplate></asp:Repeater>
    <asp:Repeater ID="rpFlexPaper" runat="server"><ItemTemplate><div><%# HttpUtility.HtmlEncode(Eval("Title") + "") %></div></ItemTemplate></asp:Repeater>
    <asp:Repeater ID="Repeater2" runat="server"><ItemTemplate><div><%# HttpUtility.HtmlEncode(Eval("NewsTitle") + "") %></div></ItemTemplate></asp:Repeater>
    <asp:Repeater ID="Repeater1" runat="server"><ItemTemplate><div><%# HttpUtility.HtmlEncode(Eval("Name") + "") %></div></ItemTemplate></asp:Repeater>
    <asp:Repeater ID="Repeater4" runat="server"><ItemTemplate><div><%# HttpUtility.HtmlEncode(Eval("NewsTitle") + "") %></div></ItemTemplate></asp:Repeater>
    <asp:Repeater ID="Repeater5" runat="server"><ItemTemplate><div><%# HttpUtility.HtmlEncode(Eval("NewsTitle") + "") %></div></ItemTemplate></asp:Repeater>
    <asp:DataList ID="DataList2" runat="server"><ItemTemplate><div><%# HttpUtility.HtmlEncode(Eval("Message") + "") %></div></ItemTemplate></asp:DataList>
    <asp:DataList ID="DataList8" runat="server" OnItemCommand="rpAwards_ItemCommand_g"><ItemTemplate><div><%# HttpUtility.HtmlEncode(Eval("UserName") + "") %></div></ItemTemplate></asp:DataList>
    <asp:DataList ID="DataList9" runat="server"><ItemTemplate><div><%# HttpUtility.HtmlEncode(Eval("UserName") + "") %></div></ItemTemplate></asp:DataList>

    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" OnPageChanged="AspNetPager1_PageChanged" />
    <textarea id="textareaComment" runat="server"></textarea>
    <asp:Button ID="btnAddAward" runat="server" Text="留言" OnClick="btnAddAward_Click" />
</asp:Content>
