<%@ Page Language="C#" MasterPageFile="~/Master/Users.master" AutoEventWireup="true" Inherits="Recharge" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:Repeater ID="rpAwards" runat="server">
        <ItemTemplate><div><%# HttpUtility.HtmlEncode(Eval("Name") + "") %> <%# Eval("ScorePrice") %> <a href='UsersLevelUp.aspx?id=<%# Eval("ID") %>'>升级</a></div></ItemTemplate>
    </asp:Repeater>
</asp:Content>
