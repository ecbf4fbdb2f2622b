<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="MessageManage_MessageReplyEdit" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    <asp:Literal ID="litAuthor" runat="server" />
    <asp:Literal ID="litTime" runat="server" />
    <asp:RadioButtonList ID="rlstIsTop" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="0" Selected="True">不置顶</asp:ListItem><asp:ListItem Value="-1">置顶</asp:ListItem></asp:RadioButtonList>
    <textarea id="txtContent" runat="server" cols="80" rows="8"></textarea>
    <asp:Button ID="btnSubmit" runat="server" Text="保存" OnClick="btnSubmit_Click" />
    <asp:Button ID="btnCancel" runat="server" Text="取消" OnClick="btnCancel_Click" />
</asp:Content>
