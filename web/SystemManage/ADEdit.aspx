<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="SystemManage_ADEdit" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    广告形式<asp:DropDownList ID="DropDownListType" runat="server" />
    用户类型<asp:DropDownList ID="DropDownListType1" runat="server" />
    <br />上传<asp:FileUpload ID="FU1" runat="server" />
    <asp:HiddenField ID="hiddenadtype" runat="server" />
    <asp:HiddenField ID="HiddenCateList" runat="server" />
    <asp:HiddenField ID="HiddenType" runat="server" />
    <asp:HiddenField ID="hidID" runat="server" />
    <asp:Label ID="lblAdDesc" runat="server" />
    <asp:Label ID="lblAlert" runat="server" />
    栏目：<asp:Label ID="lblColumn" runat="server" />
    <asp:Label ID="lblShow" runat="server" />
    高<asp:TextBox ID="TextBoxHeight" runat="server" />
    播放时长<asp:TextBox ID="TextBoxPlayTime" runat="server" />
    视频播放时长<asp:TextBox ID="TextBoxPlayTime2" runat="server" />
    宽<asp:TextBox ID="TextBoxWidth" runat="server" />
    <br />投放分类<asp:TreeView ID="tvMenus" runat="server" ShowCheckBoxes="All" />
    <br />代码<asp:TextBox ID="txtContent" runat="server" TextMode="MultiLine" />
    图片地址<asp:TextBox ID="txtImagePath" runat="server" />
    <br />名称<asp:TextBox ID="txtTitle" runat="server" />
    链接<asp:TextBox ID="txtUrl" runat="server" />
    <asp:Button ID="btnEdit" runat="server" Text="保存" OnClick="btnEdit_Click" />
</asp:Content>
