<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="MessageManage_MessageSend2" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    收信人：<asp:Label ID="LabelUserName" runat="server" />
    <textarea id="txtContent" runat="server" cols="80" rows="8"></textarea>
    <br />标题<asp:TextBox ID="txtSubject" runat="server" />
    <asp:Button ID="btnUpload" runat="server" Text="发送" OnClick="btnUpload_Click" />
</asp:Content>
