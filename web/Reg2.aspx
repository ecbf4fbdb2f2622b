<%@ Page Language="C#" MasterPageFile="~/Master/Index.master" AutoEventWireup="true" Inherits="Reg2" %>
<%@ Register Assembly="Dalrizo.WebControls" Namespace="Dalrizo.WebControls" TagPrefix="bm" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:TextBox ID="TextBoxEmail" runat="server" />
    <asp:TextBox ID="txtEmail" runat="server" />
    <asp:TextBox ID="txtPwd" runat="server" TextMode="Password" />
    <asp:TextBox ID="txtConPwd" runat="server" TextMode="Password" />
    <asp:TextBox ID="TextBoxRegCode" runat="server" />
    <asp:TextBox ID="txtName" runat="server" />
    <asp:TextBox ID="txtPhone" runat="server" />
    <asp:TextBox ID="TextBoxQQ" runat="server" />
    <asp:TextBox ID="TextBoxMark" runat="server" TextMode="MultiLine" />
    <asp:RadioButton ID="RadioButtonSir" runat="server" GroupName="sex" Text="男" />
    <asp:RadioButton ID="RadioButtonType2" runat="server" GroupName="type" Text="机构" />
    <asp:DropDownList ID="DropDownListType1" runat="server" />
    <asp:DropDownList ID="ddlProvince" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProvince_SelectedIndexChanged" />
    <asp:DropDownList ID="ddlCity" runat="server" />
    <asp:TextBox ID="textBoxVarifierCode" runat="server" />
    <bm:BmImageVerifier ID="BmImageVerifier1" runat="server" />
    <asp:HyperLink ID="linkRefreshVerifierCode" runat="server">换一张</asp:HyperLink>
    <asp:CheckBox ID="CheckBoxAgree" runat="server" Text="我已阅读并接受用户协议" />
    <asp:Button ID="btnSubmit" runat="server" Text="注册" OnClick="btnSubmit_Click" />
</asp:Content>
