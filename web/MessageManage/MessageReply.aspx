<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="MessageManage_MessageReply" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
<% if (curMsg != null) { %>
    <h2><%= curMsg.Subject %></h2>
    <div><%= Server.HtmlDecode(curMsg.Content + "") %></div>
<% } %>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
    <asp:Repeater ID="rpMsgReplys" runat="server" OnItemCommand="rpMsgReplys_ItemCommand">
        <ItemTemplate><div>
            <%# Eval("ReplyUserName") %> <%# Eval("CreateTime") %> <%# Server.HtmlDecode(Eval("Content") + "") %>
            <a href='MessageReplyEdit.aspx?id=<%# EncryptID(Eval("ID").ToString()) %>'>编辑</a>
            <asp:LinkButton runat="server" CommandName="del" CommandArgument='<%# Eval("ID") %>'>删除</asp:LinkButton>
            <asp:LinkButton runat="server" CommandName="top" CommandArgument='<%# Eval("ID") %>'>置顶</asp:LinkButton>
        </div></ItemTemplate>
    </asp:Repeater>
    回复<asp:TextBox ID="textboxcontent" runat="server" TextMode="MultiLine" />
    <br />内容<asp:TextBox ID="txtContent" runat="server" />
    到<asp:TextBox ID="txtEnd" runat="server" />
    从<asp:TextBox ID="txtStart" runat="server" />
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
    <asp:Button ID="btnBack" runat="server" Text="返回" OnClick="btnBack_Click" />
    <asp:Button ID="btnUpload" runat="server" Text="回复" OnClick="btnUpload_Click" />
</asp:Content>
