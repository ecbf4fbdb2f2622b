<%@ Page Language="C#" MasterPageFile="~/Master/Default.master" AutoEventWireup="true" Inherits="UserContributeView" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <h2><%= HttpUtility.HtmlEncode(minfo.Name + "") %></h2>
    <p>投稿人：<%= HttpUtility.HtmlEncode(curUser.UserName) %>　<%= HttpUtility.HtmlEncode(minfo.Mark + "") %></p>
    <asp:Repeater ID="Repeater2" runat="server">
        <ItemTemplate><a href="UserContributeView.aspx?id=<%# EncryptID(Eval("ID")) %>"><%# HttpUtility.HtmlEncode(Eval("Name") + "") %></a><br /></ItemTemplate>
    </asp:Repeater>
    <asp:DataList ID="DataList2" runat="server">
        <ItemTemplate><%# HttpUtility.HtmlEncode(Eval("Message") + "") %> <%# Eval("CreateTime", "{0:yyyy-MM-dd HH:mm}") %></ItemTemplate>
    </asp:DataList>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="10" OnPageChanged="AspNetPager1_PageChanged" />
    <textarea id="textareaComment" runat="server"></textarea>
    <asp:Button ID="btnAddAward" runat="server" Text="留言" OnClick="btnAddAward_Click" />
</asp:Content>
