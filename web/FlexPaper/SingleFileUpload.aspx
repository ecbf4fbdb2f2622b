<%@ Page Language="C#" MasterPageFile="~/Master/Users.master" AutoEventWireup="true" Inherits="FlexPaper_SingleFileUpload" %>
<%@ Register Assembly="Brettle.Web.NeatUpload" Namespace="Brettle.Web.NeatUpload" TagPrefix="Upload" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <Upload:InputFile ID="AttachFile" runat="server" />
    <Upload:ProgressBar ID="ProgressBar1" runat="server" />
    <asp:Button ID="BtnUP" runat="server" Text="上传" OnClick="Button1_Click" />
    <asp:Label ID="Label1" runat="server" />
</asp:Content>
