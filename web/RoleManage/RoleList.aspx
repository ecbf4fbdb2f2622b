<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="RoleManage_RoleList" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <a href="RoleAdd.aspx">新增角色</a>
    角色名：<asp:TextBox ID="txtRoleName" runat="server" />
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
    <asp:Repeater ID="rpRole" runat="server" OnItemCommand="rpRole_ItemCommand">
        <ItemTemplate><div>
            <%# Eval("RoleName") %>
            <a href='RoleEdit.aspx?id=<%# EncryptID(Eval("ID").ToString()) %>'>编辑</a>
            <asp:LinkButton runat="server" CommandName="del" CommandArgument='<%# Eval("ID") %>'>删除</asp:LinkButton>
        </div></ItemTemplate>
    </asp:Repeater>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
</asp:Content>
