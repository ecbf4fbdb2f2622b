<%@ Page Language="C#" MasterPageFile="~/Master/Users.master" AutoEventWireup="true" Inherits="FlexPaper_BookShareFolder" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:TextBox ID="txtAwardName" runat="server" />
    <asp:TextBox ID="txtName" runat="server" />
    <asp:TextBox ID="txtScore" runat="server" />
    <asp:RadioButtonList ID="RadioButtonListOpenType" runat="server"><asp:ListItem Value="0" Selected="True">公开</asp:ListItem><asp:ListItem Value="1">指定读者群</asp:ListItem></asp:RadioButtonList>
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
    <asp:Button ID="btnAddAward" runat="server" Text="添加" OnClick="btnAddAward_Click" />
    <asp:Repeater ID="rpAwards" runat="server" OnItemCommand="rpAwards_ItemCommand" OnItemDataBound="rpAwards_ItemDataBound">
        <ItemTemplate><div>
            <%# HttpUtility.HtmlEncode(Eval("ID") + "") %>
            <asp:RadioButtonList ID="TextBoxOpenType" runat="server" Visible="false" />
            <asp:Literal ID="litName" runat="server" Text='<%# Eval("Name") %>' />
            <asp:TextBox ID="txtName" runat="server" Text='<%# Eval("Name") %>' Visible="false" />
            <asp:Literal ID="LiteralScore" runat="server" Text='<%# Eval("Description") %>' />
            <asp:TextBox ID="TextBoxScore" runat="server" Text='<%# Eval("Description") %>' Visible="false" />
            <asp:Literal ID="LiteralOpenType" runat="server" Text='<%# Eval("OpenType").ToString() == "1" ? "仅对读者群开放" : "全站用户开放" %>' />
            <asp:LinkButton ID="lbtnCancel" runat="server" CommandName="cancel" CommandArgument='<%# EncryptID(Eval("ID").ToString()) %>' Visible="false">取消</asp:LinkButton>
            <asp:LinkButton runat="server" CommandName="del" CommandArgument='<%# EncryptID(Eval("ID").ToString()) %>'>删除</asp:LinkButton>
            <asp:LinkButton ID="lbtnEdit" runat="server" CommandName="edit" CommandArgument='<%# EncryptID(Eval("ID").ToString()) %>'>编辑</asp:LinkButton>
            <asp:LinkButton ID="lbtnOK" runat="server" CommandName="ok" CommandArgument='<%# EncryptID(Eval("ID").ToString()) %>' Visible="false">确定</asp:LinkButton>
        </div></ItemTemplate>
    </asp:Repeater>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
</asp:Content>
