<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="MessageManage_MessageAdd" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    分类<asp:DropDownList ID="ddlcategory" runat="server" />
    类型<asp:DropDownList ID="ddlType" runat="server"><asp:ListItem Value="公告">公告</asp:ListItem><asp:ListItem Value="帮助">帮助</asp:ListItem><asp:ListItem Value="新闻">新闻</asp:ListItem></asp:DropDownList>
    <asp:RadioButtonList ID="rdolstDisplay" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="0" Selected="True">显示</asp:ListItem><asp:ListItem Value="1">不显示</asp:ListItem></asp:RadioButtonList>
    积分<asp:TextBox ID="TextBoxScore" runat="server" />
    <textarea id="txtContent" runat="server" cols="80" rows="8"></textarea>
    <textarea id="txtContent1" runat="server" cols="80" rows="8"></textarea>
    <br />标题<asp:TextBox ID="txtNewsTitle" runat="server" />
    序号<asp:TextBox ID="txtOrder" runat="server" Text="0" />
    链接<asp:TextBox ID="txtURL" runat="server" />
    <asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="btnAdd_Click" />
</asp:Content>
