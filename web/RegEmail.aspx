<%@ Page Language="C#" MasterPageFile="~/Master/Index.master" AutoEventWireup="true" Inherits="RegEmail" %>
<%@ Register Assembly="Dalrizo.WebControls" Namespace="Dalrizo.WebControls" TagPrefix="bm" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
<% if (curUser != null) { %><p><%= HttpUtility.HtmlEncode(curUser.UserName) %></p><% } %>
    <div id="emaildiv">
        <asp:TextBox ID="TextBoxEmail" runat="server" />
        <asp:TextBox ID="textBoxVarifierCode" runat="server" />
        <bm:BmImageVerifier ID="BmImageVerifier1" runat="server" />
        <asp:HyperLink ID="linkRefreshVerifierCode" runat="server">换一张</asp:HyperLink>
        <asp:LinkButton ID="lbt" runat="server" OnClick="lbt_Click">重新发送验证邮件</asp:LinkButton>
    </div>
    <asp:Label ID="labelmsg" runat="server" />
</asp:Content>
