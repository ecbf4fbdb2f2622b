<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="NewsCategory" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
    类型<asp:DropDownList ID="ddltype" runat="server"><asp:ListItem Value="-1">全部</asp:ListItem><asp:ListItem Value="0">资讯</asp:ListItem><asp:ListItem Value="1">任务</asp:ListItem></asp:DropDownList>
    <br />新分类类型<asp:DropDownList ID="DropDownListType" runat="server"><asp:ListItem Value="0">资讯</asp:ListItem><asp:ListItem Value="1">任务</asp:ListItem></asp:DropDownList>
    <asp:Repeater ID="rpAwards" runat="server" OnItemCommand="rpAwards_ItemCommand" OnItemDataBound="rpList_ItemDataBound">
        <ItemTemplate><div>
            <asp:DropDownList ID="ddltype1" runat="server"><asp:ListItem Value="0">资讯</asp:ListItem><asp:ListItem Value="1">任务</asp:ListItem></asp:DropDownList>
            <asp:HiddenField ID="HiddenType1" runat="server" Value='<%# Eval("Type") %>' />
            <asp:TextBox ID="txtName" runat="server" Text='<%# Eval("Name") %>' />
            <asp:TextBox ID="TextBoxseq" runat="server" Text='<%# Eval("Sequence") %>' />
            <asp:HiddenField ID="hdnID" runat="server" Value='<%# Eval("ID") %>' />
            <asp:HiddenField ID="HiddenField1" runat="server" Value='<%# Eval("ID") %>' />
            <asp:LinkButton runat="server" CommandName="del" CommandArgument='<%# EncryptID(Eval("ID").ToString()) %>'>删除</asp:LinkButton>
        </div></ItemTemplate>
    </asp:Repeater>
    序号<asp:TextBox ID="TextBoxSequence" runat="server" />
    名称<asp:TextBox ID="txtAwardName" runat="server" />
    名称<asp:TextBox ID="txtName" runat="server" />
    <asp:Button ID="btnQuery" runat="server" Text="查询" OnClick="btnQuery_Click" />
    <asp:Button ID="btnSubmit" runat="server" Text="保存修改" OnClick="btnSubmit_Click" />
    <asp:Button ID="btnAddAward" runat="server" Text="添加分类" OnClick="btnAddAward_Click" />
</asp:Content>
