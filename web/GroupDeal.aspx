<%@ Page Language="C#" MasterPageFile="~/Master/Default.master" AutoEventWireup="true" Inherits="GroupDeal" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <script type="text/javascript">function Success() { alert('操作成功！'); }</script>
    <h2><%= HttpUtility.HtmlEncode(bookGroupInfo.Name) %></h2>
    <p><%= HttpUtility.HtmlEncode(bookGroupInfo.Description + "") %></p>
    <asp:Button ID="btnAdd" runat="server" Text="审核通过" OnClick="btnAdd_Click" />
    <asp:Button ID="Button1" runat="server" Text="审核不通过" OnClick="btnAdd_Click2" />
    <asp:Repeater ID="Repeater1" runat="server" OnItemDataBound="rpList_ItemDataBound">
        <ItemTemplate><div class="mulu" id="m<%# Eval("ID") %>">
            <asp:HiddenField ID="hdnID" runat="server" Value='<%# Eval("ID") %>' />
            <h3><%# HttpUtility.HtmlEncode(Eval("Name") + "") %></h3>
            <asp:Repeater ID="RepeaterDoc" runat="server">
                <ItemTemplate><a href="p-<%# Eval("ID") %>.html"><%# HttpUtility.HtmlEncode(Eval("Title") + "") %></a><br /></ItemTemplate>
            </asp:Repeater>
        </div></ItemTemplate>
    </asp:Repeater>
    <asp:Repeater ID="Repeater3" runat="server">
        <ItemTemplate><a href="#m<%# Eval("ID") %>"><%# HttpUtility.HtmlEncode(Eval("Name") + "") %></a> </ItemTemplate>
    </asp:Repeater>
    <asp:Repeater ID="rpFlexPaper" runat="server">
        <ItemTemplate><a href="g-<%# Eval("ID") %>.html"><%# HttpUtility.HtmlEncode(Eval("Name") + "") %></a><br /></ItemTemplate>
    </asp:Repeater>
</asp:Content>
