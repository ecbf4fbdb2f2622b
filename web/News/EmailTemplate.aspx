<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="News_EmailTemplate" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    <asp:DropDownList ID="ddlType" runat="server" OnSelectedIndexChanged="ddlType_SelectedIndexChanged" AutoPostBack="true"><asp:ListItem Value="3">找回密码邮件</asp:ListItem><asp:ListItem Value="7">注册验证邮件</asp:ListItem><asp:ListItem Value="8">修改邮箱邮件</asp:ListItem><asp:ListItem Value="9">用户通知邮件</asp:ListItem></asp:DropDownList>
    <textarea id="txtContent" runat="server" cols="80" rows="8"></textarea>
    <br />标题<asp:TextBox ID="txtNewsTitle" runat="server" />
    <asp:Button ID="subbutton" runat="server" Text="保存" OnClick="subbutton_Click" />
</asp:Content>
