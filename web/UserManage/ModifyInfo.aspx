<%@ Page Language="C#" MasterPageFile="~/Master/Users.master" AutoEventWireup="true" Inherits="UserManage_ModifyInfo" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:DropDownList ID="txtRole" runat="server"></asp:DropDownList>
    <asp:DropDownList ID="DropDownListType1" runat="server"></asp:DropDownList>
    <asp:DropDownList ID="ddlProvince" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProvince_SelectedIndexChanged"></asp:DropDownList>
    <asp:DropDownList ID="ddlCity" runat="server"></asp:DropDownList>
    <asp:Label ID="LabelType" runat="server" />
    <asp:CheckBox ID="CheckBoxInst" runat="server" />
    <input type="hidden" id="hiddenIsInstitutions" runat="server" />
    <asp:TextBox ID="txtUserName" runat="server" />
    <asp:TextBox ID="txtName" runat="server" />
    <asp:TextBox ID="txtMobile" runat="server" />
    <asp:TextBox ID="txtEmail" runat="server" />
    <asp:TextBox ID="txtPhone" runat="server" />
    <asp:RadioButtonList ID="rdoGender" runat="server"><asp:ListItem Value="男">男</asp:ListItem><asp:ListItem Value="女">女</asp:ListItem><asp:ListItem Value="">保密</asp:ListItem></asp:RadioButtonList>
    <asp:TextBox ID="txtCompany" runat="server" />
    <asp:TextBox ID="txtTitle" runat="server" />
    <asp:TextBox ID="txtAddress" runat="server" />
    <asp:TextBox ID="txtPostcode" runat="server" />
    <asp:TextBox ID="TextBoxMark" runat="server" />
    <asp:CheckBox ID="CheckBoxName" runat="server" />
    <asp:CheckBox ID="CheckBoxGender" runat="server" />
    <asp:CheckBox ID="CheckBoxMobile" runat="server" />
    <asp:CheckBox ID="CheckBoxEmail" runat="server" />
    <asp:TextBox ID="TextBoxCompanyName" runat="server" />
    <asp:TextBox ID="TextBoxAddress" runat="server" />
    <asp:TextBox ID="TextBoxZipCode" runat="server" />
    <asp:TextBox ID="TextBoxBusinessNO" runat="server" />
    <asp:TextBox ID="TextBoxCreateDate" runat="server" />
    <asp:TextBox ID="TextBoxBusinessTerm" runat="server" />
    <asp:TextBox ID="TextBoxBusinessScope" runat="server" />
    <asp:TextBox ID="TextBoxBusinessCapital" runat="server" />
    <asp:TextBox ID="TextBoxOrganizationCode" runat="server" />
    <asp:TextBox ID="TextBoxOwnerName" runat="server" />
    <asp:TextBox ID="TextBoxOwnerIntity" runat="server" />
    <asp:TextBox ID="TextBoxDuty" runat="server" />
    <asp:TextBox ID="TextBoxPhone" runat="server" />
    <asp:Label ID="lblFileUrl" runat="server" />
    <asp:Label ID="Label1" runat="server" />
    <asp:Label ID="Label2" runat="server" />
    <asp:CheckBox ID="CheckBoxQQ" runat="server" />
    <asp:FileUpload ID="TextBoxBusinessDuplicate" runat="server" />
    <asp:FileUpload ID="TextBoxOwnerPic" runat="server" />
    <asp:FileUpload ID="TextBoxAOB" runat="server" />
    <asp:Button ID="btnModify" runat="server" Text="保存" OnClick="btnModify_Click" />
    <asp:Button ID="btnModify2" runat="server" Text="保存单位信息" OnClick="btnModify2_Click" />
</asp:Content>
