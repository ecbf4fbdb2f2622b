<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="News_NewsAdd" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    类型<asp:DropDownList ID="ddlType" runat="server"><asp:ListItem Value="公告">公告</asp:ListItem><asp:ListItem Value="帮助">帮助</asp:ListItem><asp:ListItem Value="新闻">新闻</asp:ListItem></asp:DropDownList>
    分类<asp:DropDownList ID="ddlcategory" runat="server" />
    <br />标题<asp:TextBox ID="txtNewsTitle" runat="server" />
    来源<asp:TextBox ID="TextBoxSource" runat="server" />
    <br />链接<asp:TextBox ID="txtURL" runat="server" />
    图片<asp:FileUpload ID="fulAccessories" runat="server" />
    <br />内容<textarea cols="80" rows="8" onchange="document.getElementById('<%= txtContent.ClientID %>').value=this.value"></textarea><input type="hidden" id="txtContent" runat="server" />
    <input type="hidden" id="txtContent1" runat="server" />
    <asp:RadioButtonList ID="rdolstDisplay" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="0" Selected="True">显示</asp:ListItem><asp:ListItem Value="1">不显示</asp:ListItem></asp:RadioButtonList>
    序号<asp:TextBox ID="txtOrder" runat="server" Text="0" />
    <asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="btnAdd_Click" />
</asp:Content>
