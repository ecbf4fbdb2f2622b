<%@ Page Language="C#" MasterPageFile="~/Master/Default.master" AutoEventWireup="true" Inherits="RegSuccess" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <h2>注册成功</h2>
    <p><%= HttpUtility.HtmlEncode(curUser.UserName) %>，欢迎加入<%= HttpUtility.HtmlEncode(Global.WebSite_Name()) %>！</p>
    <p>可申请的会员等级（<%= userLevelCount %>）：</p>
    <asp:Repeater ID="rpAwards" runat="server">
        <ItemTemplate><li><%# HttpUtility.HtmlEncode(Eval("Name") + "") %></li></ItemTemplate>
    </asp:Repeater>
    <p><a href="index.html">返回首页</a></p>
</asp:Content>
