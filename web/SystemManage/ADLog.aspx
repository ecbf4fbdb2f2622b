<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="SystemManage_ADLog" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
    <asp:Label ID="lblAlert" runat="server" />
    <asp:Repeater ID="rptADLogList" runat="server">
        <ItemTemplate><div>
            <%# HttpUtility.HtmlEncode(Eval("AdName") + "") %> <%# Eval("RegTime") %> 点击<%# Eval("ADLogCount") %> IP<%# Eval("IPCount") %>
        </div></ItemTemplate>
    </asp:Repeater>
    从<asp:TextBox ID="txtFrom" runat="server" />
    到<asp:TextBox ID="txtTo" runat="server" />
    <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
    <asp:Button ID="btnExport" runat="server" Text="导出" OnClick="btnExport_Click" />
</asp:Content>
