<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="FlexPaper_UsersLevelAdd" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    <asp:TextBox ID="txtAwardName" runat="server" />
    <asp:TextBox ID="TextBoxVipLevel" runat="server" />
    <asp:TextBox ID="txtBoxScorePrice" runat="server" />
    <asp:TextBox ID="TextBoxValidDays" runat="server" />
    <asp:TextBox ID="TextBoxSpace" runat="server" />
    <asp:TextBox ID="txtScore" runat="server" />
    <asp:TextBox ID="TextBoxBookPriceLimit" runat="server" />
    <asp:TextBox ID="TextBoxUserGroupLimit" runat="server" />
    <asp:TextBox ID="txtUpLoadCount" runat="server" />
    <asp:TextBox ID="txtDownLoadCount" runat="server" />
    <asp:TextBox ID="TextBoxTotalDownLoadCount" runat="server" />
    <asp:CheckBox ID="CheckBoxIsFreeDownLoad" runat="server" />
    <asp:TextBox ID="TextBoxFreeDownloadDays" runat="server" />
    <asp:TextBox ID="TextBoxFreeDownloadTotal" runat="server" />
    <asp:CheckBox ID="CheckBoxIsAutoPass" runat="server" />
    <asp:CheckBox ID="CheckBoxIsAutoPassGroup" runat="server" />
    <asp:CheckBox ID="CheckBoxIsAllowUserApply" runat="server" />
    <asp:CheckBox ID="CheckBoxIsNoAD" runat="server" />
    <asp:CheckBox ID="CheckBoxIsFreeRead" runat="server" />
    <asp:TextBox ID="txtDesc" runat="server" />
    <asp:Button ID="btnAddAward" runat="server" Text="保存" OnClick="btnAddAward_Click" />
</asp:Content>
