<%@ Page Language="C#" MasterPageFile="~/Master/Default.master" AutoEventWireup="true" Inherits="Paihang" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <h2>排行榜</h2>
    <asp:Repeater ID="Repeater8" runat="server" />
    <asp:Repeater ID="Repeater3" runat="server" />
    <asp:Repeater ID="Repeater1" runat="server" />
    <asp:Repeater ID="Repeater2" runat="server" />
    <asp:Repeater ID="Repeater4" runat="server" />
    <asp:Repeater ID="Repeater6" runat="server" />
    <asp:Repeater ID="Repeater5" runat="server" />
    <asp:Repeater ID="Repeater7" runat="server" />
    <asp:Repeater ID="Repeater9" runat="server" />
    <asp:Repeater ID="Repeater10" runat="server" />
    <asp:Repeater ID="Repeater11" runat="server" />
    <asp:Repeater ID="Repeater12" runat="server" />
    <asp:Repeater ID="Repeater13" runat="server" />
    <asp:Repeater ID="Repeater14" runat="server" />
</asp:Content>
