<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="SystemManage_ADTypeAdd" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    <asp:Label ID="lblAlert" runat="server" />
    栏目名称<asp:TextBox ID="txtColumnName" runat="server" />
    宽<asp:TextBox ID="txtWidth" runat="server" />
    高<asp:TextBox ID="txtHeight" runat="server" />
    <asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="btnAdd_Click" />
</asp:Content>
