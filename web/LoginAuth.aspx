<%@ Page Language="C#" MasterPageFile="~/Master/Default.master" AutoEventWireup="true" Inherits="LoginAuth" %>
<%@ Register Assembly="Dalrizo.WebControls" Namespace="Dalrizo.WebControls" TagPrefix="dal" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <input type="hidden" id="HiddenUserID" runat="server" />
    <p>用户名：<asp:TextBox ID="txtUserName2" runat="server" /></p>
    <asp:TextBox ID="txtUserName21" runat="server" Visible="false" />
    <p>邮箱：<asp:TextBox ID="TextBoxEmail" runat="server" /></p>
    <p>密码：<asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></p>
    <p>确认密码：<asp:TextBox ID="txtPassword2" runat="server" TextMode="Password" /></p>
    <p>注册码：<asp:TextBox ID="TextBoxRegCode" runat="server" /></p>
    <p>验证码：<asp:TextBox ID="textBoxVarifierCode" runat="server" />
        <dal:BmImageVerifier ID="BmImageVerifier1" runat="server" />
        <asp:HyperLink ID="linkRefreshVerifierCode" runat="server">换一张</asp:HyperLink></p>
    <asp:RequiredFieldValidator ID="RequiredFieldValidator5" runat="server" ControlToValidate="txtUserName2" ErrorMessage="*" EnableClientScript="false" Enabled="false" />
    <asp:CheckBox ID="autologin" runat="server" Text="自动登录" />
    <asp:Button ID="btnLogin" runat="server" Text="确定" OnClick="btnLogin_Click" />
</asp:Content>
