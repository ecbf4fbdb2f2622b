<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="UserManage_UserView" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    <p><%= curUser == null ? "" : HttpUtility.HtmlEncode(curUser.UserName + " " + curUser.Name + " " + curUser.Email) %> <%= usersLevelInfo == null ? "" : HttpUtility.HtmlEncode(usersLevelInfo.Name) %> <%= cinfo == null ? "" : HttpUtility.HtmlEncode(cinfo.CompanyName) %></p>
</asp:Content>
