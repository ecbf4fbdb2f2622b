<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="News_NewsList" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <a href='NewsAdd.aspx?f=<%= _flag %>'>添加</a>
    分类<asp:DropDownList ID="ddlcategory" runat="server" />
    标题<asp:TextBox ID="txtTitle" runat="server" />
    状态<asp:DropDownList ID="DropDownList2" runat="server"><asp:ListItem Value="-1">全部</asp:ListItem><asp:ListItem Value="0">未审核</asp:ListItem><asp:ListItem Value="1">已审核</asp:ListItem></asp:DropDownList>
    <asp:DropDownList ID="ddlDisplay" runat="server"><asp:ListItem Value="0">有效</asp:ListItem><asp:ListItem Value="1">已删除</asp:ListItem><asp:ListItem Value="2">隐藏</asp:ListItem><asp:ListItem Value="-2">全部</asp:ListItem></asp:DropDownList>
    <asp:DropDownList ID="ddlDisplay2" runat="server"><asp:ListItem Value="-2">全部</asp:ListItem><asp:ListItem Value="0">有效</asp:ListItem><asp:ListItem Value="1">已删除</asp:ListItem></asp:DropDownList>
    <asp:Button ID="btnSearch" runat="server" Text="查询" OnClick="btnSearch_Click" />
    <asp:Button ID="btnExportAll" runat="server" Text="导出" OnClick="btnExportAll_Click" />
    <asp:Button ID="btnQuery2" runat="server" Text="刷新" OnClick="btnQuery2_Click" />
    <asp:Repeater ID="repList" runat="server" OnItemDataBound="repList_ItemDataBound" OnItemCommand="repList_ItemCommand">
        <ItemTemplate><div>
            <input type="checkbox" name="chkNews" value='<%# Eval("NewsID") %>' onclick="selNews()" />
            <asp:Literal ID="litTitle" runat="server" Text='<%# string.Format("<a href=\"../NewsManage/NewsView.aspx?newsID={0}\">{1}</a>", EncryptID(Eval("NewsID").ToString()), Eval("NewsTitle")) %>' />
            <asp:Literal ID="litDisp" runat="server" Text='<%# Convert.ToString(Eval("IsDisplay")) == "0" ? "显示" : "不显示" %>' />
            <asp:Literal ID="litFlag" runat="server" Text='<%# Convert.ToString(Eval("NewsFlag")) == "0" ? "有效" : "无效" %>' />
            <asp:TextBox ID="txtOrder" runat="server" Text='<%# Eval("Sequence") %>' />
            <asp:HiddenField ID="HiddenField1" runat="server" Value='<%# Eval("NewsID") %>' />
            <a href='NewsEdit.aspx?newsID=<%# EncryptID(Eval("NewsID").ToString()) %>'>编辑</a>
            <asp:LinkButton runat="server" CommandName="del" CommandArgument='<%# Eval("NewsID") %>'>删除</asp:LinkButton>
            <asp:LinkButton runat="server" CommandName="hide" CommandArgument='<%# Eval("NewsID") %>'>隐藏</asp:LinkButton>
            <asp:LinkButton runat="server" CommandName="recover" CommandArgument='<%# Eval("NewsID") %>'>恢复</asp:LinkButton>
            <asp:LinkButton runat="server" CommandName="set" CommandArgument='<%# Eval("NewsID") %>'>设序号</asp:LinkButton>
            <asp:LinkButton runat="server" CommandName="show" CommandArgument='<%# Eval("NewsID") %>'>显示</asp:LinkButton>
            <asp:LinkButton runat="server" CommandName="top2" CommandArgument='<%# Eval("NewsID") %>'>首页推荐</asp:LinkButton>
            <asp:LinkButton runat="server" CommandName="top21" CommandArgument='<%# Eval("NewsID") %>'>取消推荐</asp:LinkButton>
            <asp:LinkButton runat="server" CommandName="trueDel" CommandArgument='<%# Eval("NewsID") %>'>彻底删除</asp:LinkButton>
        </div></ItemTemplate>
    </asp:Repeater>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
    <input type="hidden" id="hiddenSelect" runat="server" />
    <asp:Button ID="btnSubmit" runat="server" Text="保存排序" OnClick="btnSubmit_Click" />
    <asp:Button ID="btnDelete" runat="server" Text="删除所选" OnClick="btnDelete_Click" />
    <asp:Button ID="btnDelete2" runat="server" Text="恢复所选" OnClick="btnDelete2_Click" />
    <asp:Button ID="btnDownBook" runat="server" Text="标记已读" OnClick="btnDownBook_Click" />
    <asp:Button ID="btnDownBook1" runat="server" Text="回复所选" OnClick="btnDownBook1_Click" />
    <div id="divRely" runat="server" visible="false">
        已选<asp:Literal ID="spanCount" runat="server" />条，回复：<asp:TextBox ID="txtBrief" runat="server" TextMode="MultiLine" />
        <asp:Button ID="btnPass" runat="server" Text="提交回复" OnClick="btnPass_Click" />
        <asp:Button ID="btnPass1" runat="server" Text="取消" OnClick="btnPass1_Click" />
    </div>
    <script type="text/javascript">
        function selNews() { var v = '', c = document.getElementsByName('chkNews'); for (var i = 0; i < c.length; i++) { if (c[i].checked) v += c[i].value + ','; } document.getElementById('<%= hiddenSelect.ClientID %>').value = v; }
    </script>
</asp:Content>
