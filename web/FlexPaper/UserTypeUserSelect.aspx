<%@ Page Language="C#" MasterPageFile="~/Master/PopDefault.master" AutoEventWireup="true" Inherits="FlexPaper_UserTypeUserSelect" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:Label ID="labelName" runat="server" />
    <asp:TextBox ID="txtName" runat="server" />
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
    <asp:Repeater ID="rpAwards" runat="server">
        <ItemTemplate><div><input type="checkbox" name="chkUser" value='<%# Eval("ID") %>' /><%# HttpUtility.HtmlEncode(Eval("UserName") + "") %></div></ItemTemplate>
    </asp:Repeater>
    <input type="hidden" id="hiddenSelect" runat="server" />
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
    <asp:Button ID="btnConfirm" runat="server" Text="确定" OnClick="btnConfirm_Click" />
</asp:Content>
