<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="MessageManage_MessageShow" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
    <asp:FormView ID="fvMsg" runat="server">
        <ItemTemplate><div>
            <%# Eval("Subject") %> <asp:Literal ID="litUserName" runat="server" Text='<%# Eval("UserName") %>' /> <%# Eval("CreateTime") %><br /><%# Eval("Content") %>
        </div></ItemTemplate>
    </asp:FormView>
    <asp:HiddenField ID="hfReply" runat="server" />
    <asp:Repeater ID="rpReplys" runat="server">
        <ItemTemplate><div>
            <%# Eval("ReplyUserName") %> <%# Eval("CreateTime") %> <%# Server.HtmlDecode(Eval("Content") + "") %>
        </div></ItemTemplate>
    </asp:Repeater>
    <textarea id="txtContent" runat="server" cols="80" rows="8"></textarea>
    <asp:Button ID="btnReply" runat="server" Text="回复" OnClick="btnReply_Click" />
</asp:Content>
