<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="MessageManage_MessageShowList" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
    <asp:Repeater ID="rpMessages" runat="server" OnItemDataBound="rpMessages_ItemDataBound">
        <ItemTemplate><div>
            <a href='MessageShow.aspx?id=<%# EncryptID(Eval("ID").ToString()) %>'><asp:Literal ID="litSubject" runat="server" /></a> <%# Eval("UserName") %> 回复<%# Eval("ReplyCount") %>
            <asp:Literal ID="litLastReplyTime" runat="server" />
        </div></ItemTemplate>
    </asp:Repeater>
    作者<asp:TextBox ID="txtAuthor" runat="server" />
    标题<asp:TextBox ID="txtSubject" runat="server" />
    <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
</asp:Content>
