<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="SystemManage_ADTypeList" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
    <asp:RadioButtonList ID="rblADType" runat="server" RepeatDirection="Horizontal" OnSelectedIndexChanged="rblADType_SelectedIndexChanged" AutoPostBack="true" />
    <asp:Repeater ID="RptView" runat="server">
        <ItemTemplate><div>
            <a href='ADList.aspx?typeid=<%# GetEnryID(Eval("ID")) %>'><%# HttpUtility.HtmlEncode(Eval("ColumnName") + "") %></a> <%# Eval("ADWidth") %>×<%# Eval("ADHeight") %>
        </div></ItemTemplate>
    </asp:Repeater>
    <asp:Button ID="btnAdd" runat="server" Text="添加栏目" OnClick="btnAdd_Click" />
</asp:Content>
