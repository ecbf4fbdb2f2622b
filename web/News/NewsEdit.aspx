<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="News_NewsEdit" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    <asp:CheckBox ID="chkDel" runat="server" Text="删除图片" />
    分类<asp:DropDownList ID="ddlcategory" runat="server" />
    类型<asp:DropDownList ID="ddlType" runat="server"><asp:ListItem Value="公告">公告</asp:ListItem><asp:ListItem Value="帮助">帮助</asp:ListItem><asp:ListItem Value="新闻">新闻</asp:ListItem></asp:DropDownList>
    <asp:Label ID="lblFileUrl" runat="server" />
    <asp:RadioButtonList ID="rdolstDisplay" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="0" Selected="True">显示</asp:ListItem><asp:ListItem Value="1">不显示</asp:ListItem></asp:RadioButtonList>
    <asp:TextBox ID="TextBoxSource" runat="server" />
    <textarea id="txtContent" runat="server" cols="80" rows="8"></textarea>
    <textarea id="txtContent1" runat="server" cols="80" rows="8"></textarea>
    <input type="file" id="txtFile" runat="server" />
    <br />标题<asp:TextBox ID="txtNewsTitle" runat="server" />
    序号<asp:TextBox ID="txtOrder" runat="server" />
    链接<asp:TextBox ID="txtURL" runat="server" />
    <asp:Button ID="subbutton" runat="server" Text="保存" OnClick="subbutton_Click" />
    <input type="button" id="quitbutton" runat="server" value="返回" onserverclick="quitbutton_ServerClick" />
</asp:Content>
