<%@ Page Language="C#" MasterPageFile="~/Master/Users.master" AutoEventWireup="true" Inherits="UserManage_UserDefault" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:Repeater ID="Repeater2" runat="server">
        <ItemTemplate><div><%# Container.DataItem is System.Data.DataRowView ? HttpUtility.HtmlEncode(((System.Data.DataRowView)Container.DataItem)[0] + "") : "" %></div></ItemTemplate>
    </asp:Repeater>
</asp:Content>
