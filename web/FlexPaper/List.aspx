<%@ Page Language="C#" MasterPageFile="~/Master/Users.master" AutoEventWireup="true" Inherits="FlexPaper_List" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
    <asp:Repeater ID="rpFlexPaper" runat="server" OnItemCommand="rpFlexPaper_ItemCommand">
        <ItemTemplate><div>
            <%# HttpUtility.HtmlEncode(Eval("Title") + "") %> | <%# HttpUtility.HtmlEncode(Eval("FileName") + "") %> | <%# HttpUtility.HtmlEncode(Eval("Description") + "") %>
        </div></ItemTemplate>
    </asp:Repeater>
    <asp:Repeater ID="Repeater1" runat="server">
        <ItemTemplate><div>
            <%# HttpUtility.HtmlEncode(Eval("ID") + "") %>
        </div></ItemTemplate>
    </asp:Repeater>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
</asp:Content>
