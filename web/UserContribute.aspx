<%@ Page Language="C#" MasterPageFile="~/Master/Default.master" AutoEventWireup="true" Inherits="UserContribute" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <h2>向 <%= HttpUtility.HtmlEncode(curUser.UserName) %> 投稿</h2>
    <asp:HiddenField ID="hiddenLevel1" runat="server" Value="0" />
    <p>投稿机构：<asp:DropDownList ID="DropDownListType1" runat="server" /></p>
    <p>稿件（Word）：<asp:FileUpload ID="fulAccessories" runat="server" /></p>
    <p>姓名：<asp:TextBox ID="TextBoxName" runat="server" /></p>
    <p>性别：<asp:RadioButton ID="radiobutton1" runat="server" GroupName="sex" Text="男" Checked="true" /><asp:RadioButton ID="radiobutton2" runat="server" GroupName="sex" Text="女" /></p>
    <p>联系电话：<asp:TextBox ID="TextBoxMobile" runat="server" /></p>
    <p>邮箱：<asp:TextBox ID="TextBoxEmail" runat="server" /></p>
    <p>QQ：<asp:TextBox ID="TextBoxQQ" runat="server" /></p>
    <p>个人简介：<asp:TextBox ID="TextBoxMark" runat="server" TextMode="MultiLine" /></p>
    <asp:Button ID="btnAdd" runat="server" Text="投稿" OnClick="btnAdd_Click" />
</asp:Content>
