<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="FlexPaper_CategoryExtList" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:TextBox ID="txtFunctionName" runat="server" />
    <asp:Label ID="lblCurrentFunction" runat="server" />
    <asp:TextBox ID="TextBoxSequence" runat="server" />
    <asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="btnAdd_Click" />
    <asp:Button ID="btnSubmit" runat="server" Text="保存" OnClick="btnSubmit_Click" />
    <asp:Repeater ID="rpList" runat="server" OnItemCommand="rpList_ItemCommand">
        <ItemTemplate><div>
            <%# HttpUtility.HtmlEncode(Eval("Name") + "") %>
            <asp:HiddenField ID="hdnID" runat="server" Value='<%# Eval("ID") %>' />
            <asp:TextBox ID="txtFunctionName1" runat="server" Text='<%# Eval("Name") %>' />
            <asp:TextBox ID="TextBoxSequence1" runat="server" Text='<%# Eval("Sequence") %>' />
            <asp:LinkButton runat="server" CommandName="del" CommandArgument='<%# Eval("ID") %>'>删除</asp:LinkButton>
        </div></ItemTemplate>
    </asp:Repeater>
</asp:Content>
