<%@ Page Language="C#" MasterPageFile="~/Master/Index.master" AutoEventWireup="true" Inherits="tip" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <div class="error">您访问的文档不存在、未通过审核或只对指定的用户开放。
        <asp:HyperLink ID="LinkOwner" runat="server" Visible="false" Text="访问文档作者的主页" /></div>
</asp:Content>
