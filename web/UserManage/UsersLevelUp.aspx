<%@ Page Language="C#" MasterPageFile="~/Master/Users.master" AutoEventWireup="true" Inherits="UserManage_UsersLevelUp" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:Repeater ID="rpAwards" runat="server">
        <ItemTemplate><div><label><input type="radio" name="level" onclick="document.getElementById('<%# HiddenLevelID.ClientID %>').value='<%# Eval("ID") %>'" /><%# HttpUtility.HtmlEncode(Eval("Name") + "") %> <%# Eval("Score") %></label></div></ItemTemplate>
    </asp:Repeater>
    <input type="hidden" id="HiddenLevelID" runat="server" value="-1" />
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
</asp:Content>
