<%@ Page Language="C#" MasterPageFile="~/Master/PopDefault.master" AutoEventWireup="true" Inherits="PracticalTools_ZoomImage" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:Image ID="ImageDrag" runat="server" />
    <asp:Image ID="ImageIcon" runat="server" />
    <asp:TextBox ID="txt_width" runat="server" />
    <asp:TextBox ID="txt_height" runat="server" />
    <asp:TextBox ID="txt_top" runat="server" />
    <asp:TextBox ID="txt_left" runat="server" />
    <asp:TextBox ID="txt_DropWidth" runat="server" />
    <asp:TextBox ID="txt_DropHeight" runat="server" />
    <asp:Image ID="imgphoto" runat="server" />
    <asp:FileUpload ID="fuPhoto" runat="server" />
    <asp:Button ID="btnUpload" runat="server" Text="上传" OnClick="btnUpload_Click" />
    <asp:Button ID="btn_Image" runat="server" Text="btn_Image" OnClick="btn_Image_Click" />
    <asp:Button ID="Button1" runat="server" Text="Button1" OnClick="Button1_Click" />
    <asp:Button ID="btnConfirm" runat="server" Text="btnConfirm" OnClick="btnConfirm_Click" />
</asp:Content>
