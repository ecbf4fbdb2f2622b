<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="MessageManage_MessageList" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <a href='MessageAdd.aspx?f=<%= _flag %>'>添加</a>
    <uc:PermValidator ID="PermValidator1" runat="server" />
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
    分类<asp:DropDownList ID="ddlcategory" runat="server"><asp:ListItem Value="-1">全部</asp:ListItem></asp:DropDownList>
    状态<asp:DropDownList ID="ddlDisplay" runat="server"><asp:ListItem Value="-1">全部</asp:ListItem><asp:ListItem Value="0">未审核</asp:ListItem><asp:ListItem Value="1">已审核</asp:ListItem><asp:ListItem Value="2">已删除</asp:ListItem></asp:DropDownList>
    <asp:Repeater ID="Repeater1" runat="server" OnItemCommand="repList_ItemCommand">
        <ItemTemplate><div>
            <a href='MessageEdit.aspx?newsID=<%# EncryptID(Eval("NewsID").ToString()) %>&f=<%= _flag %>'><%# Eval("NewsTitle") %></a> <%# Eval("CreateDate") %>
            <asp:LinkButton runat="server" CommandName="del" CommandArgument='<%# Eval("NewsID") %>'>删除</asp:LinkButton>
        </div></ItemTemplate>
    </asp:Repeater>
    <asp:Repeater ID="rpMessages" runat="server" OnItemCommand="rpMessages_ItemCommand">
        <ItemTemplate><div>
            <a href='MessageReply.aspx?id=<%# EncryptID(Eval("ID").ToString()) %>'><%# Eval("Subject") %></a> <%# Eval("CreateTime") %> <%# GetIsRead(Eval("Type") + "", Eval("ToUserIsRead") + "", Eval("SysType") + "", Eval("ReaderList") + "") == "1" ? "未读" : "" %>
            <asp:LinkButton runat="server" CommandName="del" CommandArgument='<%# Eval("ID") %>'>删除</asp:LinkButton>
            <asp:LinkButton runat="server" CommandName="top" CommandArgument='<%# Eval("ID") %>'>置顶</asp:LinkButton>
        </div></ItemTemplate>
    </asp:Repeater>
    到<asp:TextBox ID="txtEnd" runat="server" />
    从<asp:TextBox ID="txtStart" runat="server" />
    标题<asp:TextBox ID="txtSubject" runat="server" />
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
    <asp:Button ID="btnRead" runat="server" Text="全部标为已读" OnClick="btnQuery_Click1" />
    <asp:Button ID="btnClear" runat="server" Text="清空" OnClick="btnQuery_Click2" />
    <asp:Button ID="btnQuery2" runat="server" Text="刷新" OnClick="btnQuery2_Click" />
</asp:Content>
