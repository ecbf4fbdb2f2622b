<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="UserManage_UserEdit" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    <asp:DropDownList ID="ddlCompany" runat="server"></asp:DropDownList>
    <asp:DropDownList ID="ddlRole" runat="server"></asp:DropDownList>
    <asp:DropDownList ID="DropDownListUsersLevel" runat="server"></asp:DropDownList>
    <asp:DropDownList ID="DropDownListType" runat="server"></asp:DropDownList>
    <asp:DropDownList ID="DropDownListType1" runat="server"></asp:DropDownList>
    <asp:DropDownList ID="ddlProvince" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProvince_SelectedIndexChanged"></asp:DropDownList>
    <asp:DropDownList ID="ddlCity" runat="server"></asp:DropDownList>
    <asp:TextBox ID="txtUsername" runat="server" />
    <asp:TextBox ID="txtName" runat="server" />
    <asp:TextBox ID="txtMobile" runat="server" />
    <asp:TextBox ID="txtEmail" runat="server" />
    <asp:TextBox ID="txtAddress" runat="server" />
    <asp:TextBox ID="txtPhone" runat="server" />
    <asp:TextBox ID="txtPostcode" runat="server" />
    <asp:TextBox ID="TextBoxMark" runat="server" />
    <asp:DropDownList ID="DropDownListIsInstitutions" runat="server"><asp:ListItem Value="0">个人</asp:ListItem><asp:ListItem Value="1">机构</asp:ListItem></asp:DropDownList>
    <asp:RadioButtonList ID="rdoGender" runat="server"><asp:ListItem Value="男">男</asp:ListItem><asp:ListItem Value="女">女</asp:ListItem><asp:ListItem Value="">保密</asp:ListItem></asp:RadioButtonList>
    <asp:TextBox ID="txtTitle" runat="server" />
    <asp:Button ID="btnEdit" runat="server" Text="保存" OnClick="btnEdit_Click" />
</asp:Content>
