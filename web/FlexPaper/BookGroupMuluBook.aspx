<%@ Page Language="C#" MasterPageFile="~/Master/Users.master" AutoEventWireup="true" Inherits="FlexPaper_BookGroupMuluBook" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:Label ID="labelName" runat="server" />
    <asp:Label ID="labelGroupName" runat="server" />
    <asp:TextBox ID="txtName" runat="server" />
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
    <asp:Repeater ID="rpAwards" runat="server" OnItemCommand="rpAwards_ItemCommand">
        <ItemTemplate><div>
            <%# HttpUtility.HtmlEncode(Eval("Title") + "") %> | <%# HttpUtility.HtmlEncode(Eval("FileName") + "") %> | <%# HttpUtility.HtmlEncode(Eval("Description") + "") %>
            <asp:LinkButton runat="server" CommandName="del" CommandArgument='<%# EncryptID(Eval("ID").ToString()) %>'>删除</asp:LinkButton>
        </div></ItemTemplate>
    </asp:Repeater>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
</asp:Content>
