<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="UserManage_UserScoreAwards" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    <asp:TextBox ID="txtStartDate" runat="server" />
    <asp:TextBox ID="txtEndDate" runat="server" />
    <asp:TextBox ID="txtUserName" runat="server" />
    <asp:DropDownList ID="DropDownListStatus" runat="server"><asp:ListItem Value="-1">全部</asp:ListItem><asp:ListItem Value="31">奖励</asp:ListItem><asp:ListItem Value="32">惩罚</asp:ListItem></asp:DropDownList>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
    <asp:Repeater ID="rpAwards" runat="server" OnItemCommand="rpAwards_ItemCommand">
        <ItemTemplate><div><%# HttpUtility.HtmlEncode(Eval("UserName") + "") %> <%# Eval("Score") %> <%# HttpUtility.HtmlEncode(Eval("BankCard") + "") %> <asp:LinkButton runat="server" CommandName="delete" CommandArgument='<%# Eval("ID") %>'>删除</asp:LinkButton></div></ItemTemplate>
    </asp:Repeater>
    <input type="hidden" id="hiddenownerid1" runat="server" />
    <asp:TextBox ID="txtScore" runat="server" />
    <asp:RadioButtonList ID="RadioButtonListOpenType" runat="server"><asp:ListItem Value="31" Selected="true">奖励</asp:ListItem><asp:ListItem Value="32">惩罚</asp:ListItem></asp:RadioButtonList>
    <asp:TextBox ID="TextBoxReason" runat="server" />
    <input type="hidden" id="hiddenName" runat="server" />
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
    <asp:Button ID="btnAddAward" runat="server" Text="保存" OnClick="btnAddAward_Click" />
</asp:Content>
