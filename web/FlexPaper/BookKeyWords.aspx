<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="FlexPaper_BookKeyWords" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:DropDownList ID="DropDownListSort" runat="server" />
    <asp:DropDownList ID="DropDownListPageSize" runat="server" />
    <asp:TextBox ID="txtStartDate" runat="server" />
    <asp:TextBox ID="txtEndDate" runat="server" />
    <asp:TextBox ID="txtFlexPaperName" runat="server" />
    <asp:DropDownList ID="DropDownListFlag" runat="server" />
    <asp:Button ID="btnQuery" runat="server" Text="btnQuery" OnClick="btnQuery_Click" />
    <asp:Button ID="Button3" runat="server" Text="Button3" />
    <input type="hidden" id="hiddenSelect" runat="server" />
    <input type="hidden" id="hiddenhaveSelected" runat="server" />
    <asp:Button ID="Button1" runat="server" Text="Button1" />
    <asp:Button ID="Button4" runat="server" Text="Button4" />
    <asp:Button ID="Button2" runat="server" Text="Button2" />
    <asp:Button ID="Button5" runat="server" Text="Button5" />
    <asp:Button ID="btnQuery1" runat="server" Text="btnQuery1" OnClick="btnQuery1_Click" />
    <asp:Button ID="btnSubmit" runat="server" Text="btnSubmit" OnClick="btnSubmit_Click" />
    <asp:Button ID="btnDelete2" runat="server" Text="btnDelete2" OnClick="btnDelete2_Click" />
    <asp:Button ID="btnDelete" runat="server" Text="btnDelete" OnClick="btnDelete_Click" />
    <asp:Button ID="btnPass" runat="server" Text="btnPass" OnClick="btnPass_Click" />
    <asp:Button ID="btnPass2" runat="server" Text="btnPass2" OnClick="btnPass2_Click" />
    <asp:Repeater ID="rpFlexPaper" runat="server" OnItemCommand="rpFlexPaper_ItemCommand">
        <ItemTemplate><div>
            <%# HttpUtility.HtmlEncode(Eval("ID") + "") %>
            <asp:TextBox ID="txtOrder" runat="server" />
            <asp:HiddenField ID="HiddenField1" runat="server" Value='<%# Eval("ID") %>' />
            <asp:LinkButton runat="server" CommandName="set" CommandArgument='<%# Eval("ID") %>'>set</asp:LinkButton>
        </div></ItemTemplate>
    </asp:Repeater>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
</asp:Content>
