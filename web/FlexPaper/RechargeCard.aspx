<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="FlexPaper_RechargeCard" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    <asp:TextBox ID="txtName" runat="server" />
    <asp:TextBox ID="TextBoxUserName" runat="server" />
    <asp:TextBox ID="TextBoxBeginUseDate" runat="server" />
    <asp:TextBox ID="TextBoxEndUseDate" runat="server" />
    <asp:DropDownList ID="DropDownListFlag" runat="server"><asp:ListItem Value="-1">全部</asp:ListItem><asp:ListItem Value="0">未使用</asp:ListItem><asp:ListItem Value="1">已使用</asp:ListItem><asp:ListItem Value="2">已过期</asp:ListItem></asp:DropDownList>
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
    <asp:Repeater ID="rpAwards" runat="server" OnItemCommand="rpAwards_ItemCommand">
        <ItemTemplate><div>
                <asp:Literal ID="litCardNo" runat="server" Text='<%# Eval("CardNo") %>' /><asp:TextBox ID="txtCardNo" runat="server" Visible="false" Text='<%# Eval("CardNo") %>' />
                <asp:Literal ID="LiteralType" runat="server" Text='<%# Eval("Type") %>' /><asp:TextBox ID="TextBoxType" runat="server" Visible="false" Text='<%# Eval("Type") %>' />
                <asp:Literal ID="LiteralPassword" runat="server" Text='<%# Eval("Password") %>' /><asp:TextBox ID="TextBoxPassword" runat="server" Visible="false" Text='<%# Eval("Password") %>' />
                <asp:Literal ID="LiteralAmount" runat="server" Text='<%# Eval("Amount") %>' /><asp:TextBox ID="TextBoxAmount" runat="server" Visible="false" Text='<%# Eval("Amount") %>' />
                <asp:Literal ID="LiteralBeginDate" runat="server" Text='<%# Eval("BeginDate") %>' /><asp:TextBox ID="TextBoxBeginDate" runat="server" Visible="false" Text='<%# Eval("BeginDate") %>' />
                <asp:Literal ID="LiteralEndDate" runat="server" Text='<%# Eval("EndDate") %>' /><asp:TextBox ID="TextBoxEndDate" runat="server" Visible="false" Text='<%# Eval("EndDate") %>' />
                <asp:LinkButton ID="lbtnEdit" runat="server" CommandName="edit" CommandArgument='<%# HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(Eval("ID") + "")) %>'>编辑</asp:LinkButton><asp:LinkButton ID="lbtnOK" Visible="false" runat="server" CommandName="ok" CommandArgument='<%# HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(Eval("ID") + "")) %>'>确定</asp:LinkButton><asp:LinkButton ID="lbtnCancel" Visible="false" runat="server" CommandName="cancel" CommandArgument='<%# HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(Eval("ID") + "")) %>'>取消</asp:LinkButton><asp:LinkButton runat="server" CommandName="del" CommandArgument='<%# HttpUtility.UrlEncode(Common.Text.Encrypt.Encode(Eval("ID") + "")) %>'>删除</asp:LinkButton>
            </div></ItemTemplate>
    </asp:Repeater>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
    <asp:TextBox ID="txtCardNo2" runat="server" />
    <asp:TextBox ID="txtPassword2" runat="server" TextMode="Password" />
    <asp:TextBox ID="txtType2" runat="server" />
    <asp:TextBox ID="txtAmount2" runat="server" />
    <asp:TextBox ID="txtBeginDate2" runat="server" />
    <asp:TextBox ID="txtEndDate2" runat="server" />
    <asp:Button ID="btnAddAward" runat="server" Text="保存" OnClick="btnAddAward_Click" />
</asp:Content>
