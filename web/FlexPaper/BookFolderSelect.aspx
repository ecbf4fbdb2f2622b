<%@ Page Language="C#" MasterPageFile="~/Master/PopDefault.master" AutoEventWireup="true" Inherits="FlexPaper_BookFolderSelect" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:TextBox ID="txtAwardName" runat="server" />
    <asp:TextBox ID="txtName" runat="server" />
    <asp:HiddenField ID="HiddenID" runat="server" />
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
    <asp:Button ID="btnAddAward2" runat="server" Text="btnAddAward2" OnClick="btnAddAward2_Click" />
    <asp:Button ID="btnAddAward" runat="server" Text="添加" OnClick="btnAddAward_Click" />
    <asp:Repeater ID="rpAwards" runat="server" OnItemCommand="rpAwards_ItemCommand">
        <ItemTemplate><div>
            <%# HttpUtility.HtmlEncode(Eval("Name") + "") %> | <%# HttpUtility.HtmlEncode(Eval("CreateTime") + "") %>
            <asp:Literal ID="litName" runat="server" />
            <asp:TextBox ID="txtName" runat="server" />
            <asp:LinkButton ID="lbtnCancel" runat="server" CommandName="cancel" CommandArgument='<%# EncryptID(Eval("ID").ToString()) %>' Visible="false">取消</asp:LinkButton>
            <asp:LinkButton runat="server" CommandName="del" CommandArgument='<%# EncryptID(Eval("ID").ToString()) %>'>删除</asp:LinkButton>
            <asp:LinkButton ID="lbtnEdit" runat="server" CommandName="edit" CommandArgument='<%# EncryptID(Eval("ID").ToString()) %>'>编辑</asp:LinkButton>
            <asp:LinkButton ID="lbtnOK" runat="server" CommandName="ok" CommandArgument='<%# EncryptID(Eval("ID").ToString()) %>' Visible="false">确定</asp:LinkButton>
        </div></ItemTemplate>
    </asp:Repeater>
</asp:Content>
