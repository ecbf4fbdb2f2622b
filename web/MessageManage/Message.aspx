<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="MessageManage_Message" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
    <asp:Repeater ID="rpMessages" runat="server" OnItemCommand="rpMessages_ItemCommand">
        <ItemTemplate><div>
            <a href='MessageShow.aspx?id=<%# EncryptID(Eval("ID").ToString()) %>'><%# Eval("Subject") %></a> <%# Eval("CreateTime") %>
            <asp:LinkButton runat="server" CommandName="del" CommandArgument='<%# Eval("ID") %>'>删除</asp:LinkButton>
            <asp:LinkButton runat="server" CommandName="top" CommandArgument='<%# Eval("ID") %>'>置顶</asp:LinkButton>
        </div></ItemTemplate>
    </asp:Repeater>
    内容<asp:TextBox ID="txtContent" runat="server" />
    到<asp:TextBox ID="txtEnd" runat="server" />
    从<asp:TextBox ID="txtStart" runat="server" />
    标题<asp:TextBox ID="txtSubject" runat="server" />
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
    <asp:Button ID="btnQuery2" runat="server" Text="刷新" OnClick="btnQuery2_Click" />
</asp:Content>
