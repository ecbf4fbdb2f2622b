<%@ Page Language="C#" MasterPageFile="~/Master/Users.master" AutoEventWireup="true" Inherits="FlexPaper_BookGroup" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:TextBox ID="txtName" runat="server" />
    <asp:DropDownList ID="ddlcate" runat="server" />
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
    <asp:Button ID="btnQuery2" runat="server" Text="查询" OnClick="btnQuery2_Click" />
    <asp:Repeater ID="rpAwards" runat="server" OnItemCommand="rpAwards_ItemCommand">
        <ItemTemplate><div>
            <%# HttpUtility.HtmlEncode(Eval("Name") + "") %> | <%# HttpUtility.HtmlEncode(Eval("Description") + "") %> | <%# HttpUtility.HtmlEncode(Eval("CreateTime") + "") %>
            <asp:LinkButton runat="server" CommandName="canceltuijian" CommandArgument='<%# EncryptID(Eval("ID").ToString()) %>'>取消推荐</asp:LinkButton>
            <asp:LinkButton runat="server" CommandName="del" CommandArgument='<%# EncryptID(Eval("ID").ToString()) %>'>删除</asp:LinkButton>
            <asp:LinkButton runat="server" CommandName="tuijian" CommandArgument='<%# EncryptID(Eval("ID").ToString()) %>'>推荐</asp:LinkButton>
        </div></ItemTemplate>
    </asp:Repeater>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
</asp:Content>
