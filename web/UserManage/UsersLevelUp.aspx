<%@ Page Language="C#" MasterPageFile="~/Master/Users.master" AutoEventWireup="true" Inherits="UserManage_UsersLevelUp" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:Repeater ID="rpAwards" runat="server">
        <ItemTemplate><div><%# HttpUtility.HtmlEncode(Eval("Name") + "") %> <%# Eval("Score") %></div></ItemTemplate>
    </asp:Repeater>
    <input type="hidden" id="HiddenLevelID" runat="server" />
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
</asp:Content>
