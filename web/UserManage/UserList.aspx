<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="EU_UserManage_UserList" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    <asp:DropDownList ID="ddlRole" runat="server"></asp:DropDownList>
    <asp:DropDownList ID="DropDownListUsersLevel" runat="server"></asp:DropDownList>
    <asp:DropDownList ID="DropDownListType" runat="server"></asp:DropDownList>
    <asp:DropDownList ID="DropDownListType1" runat="server"></asp:DropDownList>
    <asp:DropDownList ID="DropDownListIsInstitutions" runat="server"><asp:ListItem Value="-1">全部</asp:ListItem><asp:ListItem Value="0">个人</asp:ListItem><asp:ListItem Value="1">机构</asp:ListItem></asp:DropDownList>
    <asp:TextBox ID="txtUserName" runat="server" />
    <asp:TextBox ID="txtStartDate" runat="server" />
    <asp:TextBox ID="txtEndDate" runat="server" />
    <asp:DropDownList ID="DropDownListFlag" runat="server"><asp:ListItem Value="-1">全部</asp:ListItem><asp:ListItem Value="0">正常</asp:ListItem><asp:ListItem Value="1">禁用</asp:ListItem></asp:DropDownList>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
    <asp:Repeater ID="retUserList" runat="server" OnItemCommand="retUserList_OnItemCommand">
        <ItemTemplate><div><%# HttpUtility.HtmlEncode(Eval("UserName") + "") %> <%# HttpUtility.HtmlEncode(Eval("Name") + "") %> <%# Eval("Email") %> <a href='UserEdit.aspx?id=<%# HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(Eval("ID") + "")) %>'>编辑</a> <asp:LinkButton runat="server" CommandName="ResetPassword" CommandArgument='<%# Eval("ID") %>'>重设密码</asp:LinkButton><asp:LinkButton runat="server" CommandName="DeltUser" CommandArgument='<%# Eval("ID") %>'>删除</asp:LinkButton><asp:LinkButton runat="server" CommandName="pass" CommandArgument='<%# Eval("ID") %>'>审核</asp:LinkButton><asp:LinkButton runat="server" CommandName="tuijian" CommandArgument='<%# Eval("ID") %>'>推荐</asp:LinkButton><asp:LinkButton runat="server" CommandName="tuijianc" CommandArgument='<%# Eval("ID") %>'>取消推荐</asp:LinkButton><asp:LinkButton runat="server" CommandName="LimitUser" CommandArgument='<%# Eval("ID") %>'>禁用</asp:LinkButton><asp:LinkButton runat="server" CommandName="LimitUser2" CommandArgument='<%# Eval("ID") %>'>启用</asp:LinkButton></div></ItemTemplate>
    </asp:Repeater>
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
    <asp:Button ID="btnExportAll" runat="server" Text="导出全部" OnClick="btnExportAll_Click" />
</asp:Content>
