<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="FlexPaper_BookCommentList" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:DropDownList ID="DropDownListPageSize" runat="server" />
    <asp:TextBox ID="txtStartDate" runat="server" />
    <asp:TextBox ID="txtEndDate" runat="server" />
    <asp:TextBox ID="TextBox1" runat="server" />
    <asp:TextBox ID="TextBox2" runat="server" />
    <asp:DropDownList ID="DropDownListFlag" runat="server" />
    <asp:Button ID="btnQuery" runat="server" Text="btnQuery" OnClick="btnQuery_Click" />
    <input type="hidden" id="hiddenSelect" runat="server" />
    <input type="hidden" id="hiddenhaveSelected" runat="server" />
    <asp:Button ID="ButtonPass" runat="server" Text="ButtonPass" />
    <asp:Button ID="Button2" runat="server" Text="Button2" />
    <asp:Button ID="btnQuery1" runat="server" Text="btnQuery1" OnClick="btnQuery1_Click" />
    <asp:Button ID="btnPass" runat="server" Text="btnPass" OnClick="btnPass_Click" />
    <asp:Button ID="btnDelete" runat="server" Text="btnDelete" OnClick="btnDelete_Click" />
    <asp:Repeater ID="rpAwards" runat="server" OnItemCommand="rpAwards_ItemCommand">
        <ItemTemplate><div>
            <%# HttpUtility.HtmlEncode(Eval("ID") + "") %>
            <asp:LinkButton runat="server" CommandName="del" CommandArgument='<%# Eval("ID") %>'>del</asp:LinkButton>
            <asp:LinkButton runat="server" CommandName="redeal" CommandArgument='<%# Eval("ID") %>'>redeal</asp:LinkButton>
        </div></ItemTemplate>
    </asp:Repeater>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
</asp:Content>
