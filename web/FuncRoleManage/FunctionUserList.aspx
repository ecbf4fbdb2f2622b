<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="FuncRoleManage_FunctionUserList" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<%@ Import Namespace="Common.Text" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    角色：<asp:Label ID="lblRoleName" runat="server" />
    用户名：<asp:TextBox ID="txtUserName" runat="server" />
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
    <asp:Button ID="btnBack" runat="server" Text="返回" OnClick="btnBack_Click" />
    <asp:Repeater ID="rpRole" runat="server">
        <ItemTemplate><div>
            <%# HttpUtility.HtmlEncode(Eval("UserName") + "") %>
            <a href='FunctionUserConfig.aspx?uid=<%# HttpUtility.UrlEncode(Encrypt.Encode(Eval("ID").ToString())) %>'>用户权限</a>
        </div></ItemTemplate>
    </asp:Repeater>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
</asp:Content>
