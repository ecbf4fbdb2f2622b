<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="UserManage_UserSetScore" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
    <asp:Repeater ID="rpAwards" runat="server" OnItemCommand="rpAwards_ItemCommand">
        <ItemTemplate><div>
                <asp:Literal ID="litName" runat="server" Text='<%# Eval("Score") %>' /><asp:TextBox ID="txtName" runat="server" Visible="false" Text='<%# Eval("Score") %>' />
                <%# Eval("CreateTime") %>
                <asp:LinkButton ID="lbtnEdit" runat="server" CommandName="edit" CommandArgument='<%# HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(Eval("ID") + "")) %>'>编辑</asp:LinkButton><asp:LinkButton ID="lbtnOK" Visible="false" runat="server" CommandName="ok" CommandArgument='<%# HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(Eval("ID") + "")) %>'>确定</asp:LinkButton><asp:LinkButton ID="lbtnCancel" Visible="false" runat="server" CommandName="cancel" CommandArgument='<%# HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(Eval("ID") + "")) %>'>取消</asp:LinkButton><asp:LinkButton runat="server" CommandName="del" CommandArgument='<%# HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(Eval("ID") + "")) %>'>删除</asp:LinkButton>
            </div></ItemTemplate>
    </asp:Repeater>
    <asp:TextBox ID="txtName" runat="server" />
    <asp:TextBox ID="txtAwardName" runat="server" />
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
    <asp:Button ID="btnAddAward" runat="server" Text="保存" OnClick="btnAddAward_Click" />
</asp:Content>
