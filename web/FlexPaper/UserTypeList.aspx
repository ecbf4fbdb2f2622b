<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="FlexPaper_UserTypeList" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    <asp:Repeater ID="rpList" runat="server" OnItemCommand="rpList_ItemCommand">
        <ItemTemplate><div><asp:HiddenField ID="hdnID" runat="server" Value='<%# Eval("ID") %>' /><asp:TextBox ID="txtFunctionName1" runat="server" Text='<%# Eval("Name") %>' /><asp:TextBox ID="TextBoxUrl1" runat="server" Text='<%# Eval("Url") %>' /><asp:TextBox ID="TextBoxSequence1" runat="server" Text='<%# Eval("Sequence") %>' /> <a href='UserTypeUser.aspx?id=<%# EncryptID(Eval("ID").ToString()) %>&amp;f=<%# _flag %>'>用户</a> <asp:LinkButton runat="server" CommandName="del" CommandArgument='<%# Eval("ID") %>'>删除</asp:LinkButton></div></ItemTemplate>
    </asp:Repeater>
    <asp:TextBox ID="txtFunctionName" runat="server" />
    <asp:TextBox ID="TextBoxSequence" runat="server" />
    <asp:TextBox ID="TextBoxUrl" runat="server" />
    <asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="btnAdd_Click" />
    <asp:Button ID="btnSubmit" runat="server" Text="提交" OnClick="btnSubmit_Click" />
</asp:Content>
