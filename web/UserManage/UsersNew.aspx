<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="UserManage_UsersNew" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    <asp:TextBox ID="txtUserName" runat="server" />
    <asp:TextBox ID="txtName" runat="server" />
    <asp:RadioButtonList ID="rdoGender" runat="server"><asp:ListItem Value="男" Selected="true">男</asp:ListItem><asp:ListItem Value="女">女</asp:ListItem><asp:ListItem Value="">保密</asp:ListItem></asp:RadioButtonList>
    <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" />
    <asp:TextBox ID="txtCpassword" runat="server" TextMode="Password" />
    <asp:TextBox ID="txtEmail" runat="server" />
    <asp:DropDownList ID="txtRole" runat="server"></asp:DropDownList>
    <asp:DropDownList ID="DropDownListUsersLevel" runat="server"></asp:DropDownList>
    <asp:DropDownList ID="DropDownListType" runat="server"></asp:DropDownList>
    <asp:DropDownList ID="DropDownListType1" runat="server"></asp:DropDownList>
    <asp:DropDownList ID="DropDownListIsInstitutions" runat="server"><asp:ListItem Value="0">个人</asp:ListItem><asp:ListItem Value="1">机构</asp:ListItem></asp:DropDownList>
    <asp:TextBox ID="txtMobile" runat="server" />
    <asp:TextBox ID="txtPhone" runat="server" />
    <asp:TextBox ID="TextBoxMark" runat="server" />
    <asp:TextBox ID="txtTitle" runat="server" />
    <asp:TextBox ID="txtAddress" runat="server" />
    <asp:TextBox ID="txtPostcode" runat="server" />
    <asp:DropDownList ID="ddlCompany" runat="server"></asp:DropDownList>
    <asp:Button ID="btnNew" runat="server" Text="新增" OnClick="btnNew_Click" />
</asp:Content>
