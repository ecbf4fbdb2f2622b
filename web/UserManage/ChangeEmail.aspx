<%@ Page Language="C#" MasterPageFile="~/Master/Users.master" AutoEventWireup="true" Inherits="UserManage_ChangeEmail" %>
<%@ Register Assembly="Dalrizo.WebControls" Namespace="Dalrizo.WebControls" TagPrefix="bm" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:HyperLink ID="linkRefreshVerifierCode" runat="server" />
    <bm:BmImageVerifier ID="BmImageVerifier1" runat="server" />
    <asp:TextBox ID="txtNewPwd" runat="server" TextMode="Password" />
    <asp:TextBox ID="txtCfmPwd" runat="server" TextMode="Password" />
    <asp:TextBox ID="txtOldPwd" runat="server" TextMode="Password" />
    <asp:TextBox ID="textBoxVarifierCode" runat="server" />
    <asp:Literal ID="LiteralEmail" runat="server" />
    <div id="div1" runat="server"></div>
    <div id="div2" runat="server"></div>
    <asp:Button ID="btnSubmit" runat="server" Text="提交" OnClick="btnSubmit_Click" />
    <asp:Button ID="lbt" runat="server" Text="重新发送" OnClick="lbt_Click" />
</asp:Content>
