<%@ Page Language="C#" MasterPageFile="~/Master/PopDefault.master" AutoEventWireup="true" Inherits="FlexPaper_BookUserGroupSelect" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:Label ID="labelName" runat="server" />
    <asp:TextBox ID="txtName" runat="server" />
    <asp:HiddenField ID="hiddenSelect" runat="server" />
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
    <asp:Button ID="btnConfirm" runat="server" Text="btnConfirm" OnClick="btnConfirm_Click" />
    <asp:Repeater ID="rpAwards" runat="server">
        <ItemTemplate><div>
            <%# HttpUtility.HtmlEncode(Eval("Name") + "") %> | <%# HttpUtility.HtmlEncode(Eval("Description") + "") %> | <%# HttpUtility.HtmlEncode(Eval("CreateTime") + "") %>
        </div></ItemTemplate>
    </asp:Repeater>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
</asp:Content>
