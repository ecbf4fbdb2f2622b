<%@ Page Language="C#" MasterPageFile="~/Master/Users.master" AutoEventWireup="true" Inherits="UserManage_BookMark" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <input type="hidden" id="HiddenFolderID" runat="server" />
    <asp:TextBox ID="txtName" runat="server" />
    <asp:TextBox ID="txtStartDate" runat="server" />
    <asp:TextBox ID="txtEndDate" runat="server" />
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
    <asp:Repeater ID="rpAwards" runat="server">
        <ItemTemplate><div><a href='../View.aspx?id=<%# Eval("ID") %>'><%# HttpUtility.HtmlEncode(Eval("Title") + "") %></a></div></ItemTemplate>
    </asp:Repeater>
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
</asp:Content>
