<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="FuncRoleManage_FunctionRoleList" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<%@ Import Namespace="Common.Text" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    角色名：<asp:TextBox ID="txtRoleName" runat="server" />
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
    <asp:Repeater ID="rpRole" runat="server">
        <ItemTemplate><div>
            <%# Eval("RoleName") %>
            <a href='FunctionRoleConfig.aspx?rid=<%# HttpUtility.UrlEncode(Encrypt.Encode(Eval("ID").ToString())) %>'>角色权限</a>
            <a href='FunctionUserList.aspx?rid=<%# HttpUtility.UrlEncode(Encrypt.Encode(Eval("ID").ToString())) %>'>用户权限</a>
        </div></ItemTemplate>
    </asp:Repeater>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
</asp:Content>
