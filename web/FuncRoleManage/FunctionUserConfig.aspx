<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="FuncRoleManage_FunctionUserConfig" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    用户：<asp:Literal ID="litUserName" runat="server" /> 角色：<asp:Literal ID="litRoleName" runat="server" />
    <asp:HiddenField ID="loadFuncIds" runat="server" />
    <asp:DataList ID="dlstConfig" runat="server" OnItemDataBound="dlstConfig_ItemDataBound">
        <ItemTemplate><div>
            <asp:Literal ID="litFirstCheck" runat="server" /><%# HttpUtility.HtmlEncode(Eval("FunctionName") + "") %>
            <asp:Literal ID="litCurChild" runat="server" />
        </div></ItemTemplate>
    </asp:DataList>
    <asp:Button ID="btnSubmit" runat="server" Text="保存" OnClick="btnSubmit_Click" />
    <asp:Button ID="btnGoBack" runat="server" Text="返回" OnClick="btnGoBack_Click" />
</asp:Content>
