<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="FuncRoleManage_FunctionList" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <a href="FunctionTree.aspx">功能树</a> 当前节点：<asp:Label ID="lblCurrentFunction" runat="server" />
    <asp:Repeater ID="rpList" runat="server" OnItemDataBound="rpList_ItemDataBound" OnItemCommand="rpList_ItemCommand">
        <ItemTemplate><div>
            <asp:HiddenField ID="hdnID" runat="server" Value='<%# Eval("FunctionID") %>' />
            名称<asp:TextBox ID="txtFunctionName" runat="server" Text='<%# Eval("FunctionName") %>' />
            序号<asp:TextBox ID="txtOrderID" runat="server" Text='<%# Eval("OrderID") %>' />
            说明<asp:TextBox ID="txtDescription" runat="server" Text='<%# Eval("Description") %>' />
            地址<asp:TextBox ID="txtUrl" runat="server" Text='<%# Eval("URL") %>' />
            扩展地址<asp:TextBox ID="txtExpandUrl" runat="server" Text='<%# Eval("ExpandURL") %>' />
            上级<asp:DropDownList ID="ddlParent" runat="server" />
            <asp:Image ID="img" runat="server" ImageUrl='<%# string.IsNullOrEmpty(Eval("ImagePath") as string) ? "" : "../Upload/FuncRoleManage/" + Eval("ImagePath") %>' />
            <asp:FileUpload ID="fileUpload" runat="server" />
            <asp:CheckBox ID="chkDel" runat="server" Text="删除图片" />
            <asp:CheckBox ID="chkDisplay" runat="server" Text="显示" Checked='<%# Convert.ToString(Eval("IsDisplay")) != "0" %>' />
            <asp:LinkButton runat="server" CommandName="del" CommandArgument='<%# Eval("FunctionID") %>'>删除</asp:LinkButton>
        </div></ItemTemplate>
    </asp:Repeater>
    <asp:Button ID="btnSubmit" runat="server" Text="保存修改" OnClick="btnSubmit_Click" />
    <div>
        名称<asp:TextBox ID="txtFunctionName" runat="server" />
        说明<asp:TextBox ID="txtDescription" runat="server" />
        地址<asp:TextBox ID="txtURL" runat="server" />
        <asp:HiddenField ID="hdnExpand" runat="server" />
        序号<asp:TextBox ID="txtOrder" runat="server" />
        图片<asp:FileUpload ID="fuUpload" runat="server" />
        <asp:CheckBox ID="chkIsDisplay" runat="server" Text="显示" Checked="true" />
        <asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="btnAdd_Click" />
    </div>
</asp:Content>
