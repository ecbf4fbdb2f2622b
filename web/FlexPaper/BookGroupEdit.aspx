<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="FlexPaper_BookGroupEdit" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:FileUpload ID="fulAccessories" runat="server" />
    <asp:TextBox ID="TextBoxTag" runat="server" />
    <asp:DropDownList ID="ddlflag" runat="server"><asp:ListItem Value="0">审核通过</asp:ListItem><asp:ListItem Value="-1">待审核</asp:ListItem></asp:DropDownList>
    <asp:TextBox ID="TextBoxRealName" runat="server" />
    <asp:TextBox ID="TextBoxEmail" runat="server" />
    <asp:TextBox ID="TextBoxMobile" runat="server" />
    <asp:TextBox ID="TextBoxQQ" runat="server" />
    <asp:DropDownList ID="ddlcategory" runat="server" />
    <asp:TextBox ID="txtNewsTitle" runat="server" />
    <asp:TextBox ID="txtDescription" runat="server" TextMode="MultiLine" />
    <asp:Label ID="lblFileUrl" runat="server" />
    <asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="btnAdd_Click" />
</asp:Content>
