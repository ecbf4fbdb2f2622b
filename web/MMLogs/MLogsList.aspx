<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="MMLogs_MLogsList" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
    操作类型<asp:DropDownList ID="ddlActionType" runat="server" />
    <asp:Repeater ID="retUserList" runat="server">
        <ItemTemplate><div>
            <%# Eval("UserID") %> <%# Eval("ActionType") %> <%# Eval("ActionContent") %> <%# Eval("IP") %> <%# Eval("OperateDate") %>
        </div></ItemTemplate>
    </asp:Repeater>
    到<asp:TextBox ID="txtEndTime" runat="server" />
    从<asp:TextBox ID="txtStartTime" runat="server" />
    <asp:Button ID="Querybutton" runat="server" Text="查询" OnClick="Querybutton_Click" />
    <asp:Button ID="btnExportAll" runat="server" Text="导出" OnClick="btnExportAll_Click" />
</asp:Content>
