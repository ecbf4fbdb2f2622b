<%@ Page Language="C#" MasterPageFile="~/Master/Default.master" AutoEventWireup="true" Inherits="UserCenter" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:Repeater ID="Repeater1" runat="server" OnItemDataBound="Repeater1_ItemDataBound">
        <ItemTemplate><div class="usertype">
            <asp:HiddenField ID="hdnID" runat="server" Value='<%# Eval("ID") %>' />
            <h3><a href="UserList.aspx?id=<%# Eval("ID") %>"><%# HttpUtility.HtmlEncode(Eval("Name") + "") %></a></h3>
            <asp:Repeater ID="RepeaterDoc" runat="server">
                <ItemTemplate><a href="user.aspx?id=<%# EncryptID(Eval("ID")) %>"><%# HttpUtility.HtmlEncode(Eval("UserName") + "") %></a> </ItemTemplate>
            </asp:Repeater>
        </div></ItemTemplate>
    </asp:Repeater>
</asp:Content>
