<%@ Page Language="C#" MasterPageFile="~/Master/Users.master" AutoEventWireup="true" Inherits="FlexPaper_BookUserGroupUser" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:TextBox ID="txtName" runat="server" />
    <asp:Label ID="labelName" runat="server" />
    <asp:DropDownList ID="DropDownListPageSize" runat="server"><asp:ListItem Value="10">10</asp:ListItem><asp:ListItem Value="20">20</asp:ListItem><asp:ListItem Value="50">50</asp:ListItem></asp:DropDownList>
    <asp:Button ID="btnQuery1" runat="server" Text="btnQuery1" OnClick="btnQuery1_Click" />
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
    <asp:Repeater ID="rpAwards" runat="server" OnItemCommand="rpAwards_ItemCommand">
        <ItemTemplate><div>
            <%# HttpUtility.HtmlEncode(Eval("CreateTime") + "") %>
            <asp:TextBox ID="TextMark" runat="server" />
            <asp:LinkButton runat="server" CommandName="del" CommandArgument='<%# EncryptID(Eval("ID").ToString()) %>'>删除</asp:LinkButton>
            <asp:LinkButton runat="server" CommandName="del2" CommandArgument='<%# EncryptID(Eval("ID").ToString()) %>'>del2</asp:LinkButton>
            <asp:LinkButton runat="server" CommandName="pass" CommandArgument='<%# EncryptID(Eval("ID").ToString()) %>'>pass</asp:LinkButton>
            <asp:LinkButton runat="server" CommandName="ref" CommandArgument='<%# EncryptID(Eval("ID").ToString()) %>'>ref</asp:LinkButton>
        </div></ItemTemplate>
    </asp:Repeater>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
</asp:Content>
