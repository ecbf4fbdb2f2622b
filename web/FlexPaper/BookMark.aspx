<%@ Page Language="C#" MasterPageFile="~/Master/Users.master" AutoEventWireup="true" Inherits="FlexPaper_BookMark" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:TextBox ID="txtStartDate" runat="server" />
    <asp:TextBox ID="txtEndDate" runat="server" />
    <asp:TextBox ID="txtName" runat="server" />
    <asp:CheckBox ID="CheckBoxIsShowValid" runat="server" />
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
    <asp:Button ID="Button2" runat="server" Text="Button2" />
    <input type="hidden" id="HiddenFolderID" runat="server" />
    <asp:Button ID="Button1" runat="server" Text="Button1" />
    <asp:TextBox ID="txtAwardName" runat="server" />
    <asp:Button ID="btnAddAward" runat="server" Text="添加" OnClick="btnAddAward_Click" />
    <asp:Button ID="btnSubmit" runat="server" Text="保存" OnClick="btnSubmit_Click" />
    <asp:Repeater ID="rpBookFolder" runat="server">
        <ItemTemplate><div>
            <%# HttpUtility.HtmlEncode(Eval("Name") + "") %> | <%# HttpUtility.HtmlEncode(Eval("CreateTime") + "") %>
        </div></ItemTemplate>
    </asp:Repeater>
    <asp:Repeater ID="rpAwards" runat="server" OnItemDataBound="rpList_ItemDataBound" OnItemCommand="rpAwards_ItemCommand">
        <ItemTemplate><div>
            <%# HttpUtility.HtmlEncode(Eval("Title") + "") %> | <%# HttpUtility.HtmlEncode(Eval("FileName") + "") %> | <%# HttpUtility.HtmlEncode(Eval("Description") + "") %>
            <asp:DropDownList ID="ddlParent" runat="server" />
            <asp:HiddenField ID="hdnFolderID" runat="server" Value='<%# Eval("ID") %>' />
            <asp:HiddenField ID="hdnID" runat="server" Value='<%# Eval("ID") %>' />
            <asp:HiddenField ID="HiddenMarkID" runat="server" Value='<%# Eval("ID") %>' />
            <asp:LinkButton runat="server" CommandName="del" CommandArgument='<%# EncryptID(Eval("ID").ToString()) %>'>删除</asp:LinkButton>
        </div></ItemTemplate>
    </asp:Repeater>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
</asp:Content>
