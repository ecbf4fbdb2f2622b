<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="MMLogs_UserReport" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:DropDownList ID="ListBoxLevel21" runat="server" AutoPostBack="true" OnSelectedIndexChanged="category_SelectedChanged" />
    <asp:DropDownList ID="ListBoxLevel22" runat="server" AutoPostBack="true" OnSelectedIndexChanged="category_SelectedChanged2" />
    <asp:DropDownList ID="ListBoxLevel23" runat="server" AutoPostBack="true" OnSelectedIndexChanged="category_SelectedChanged3" />
    <asp:DropDownList ID="ListBoxLevel24" runat="server" AutoPostBack="true" OnSelectedIndexChanged="category_SelectedChanged4" />
    <input type="hidden" id="hiddenNodeCode" runat="server" />
    <input type="hidden" id="hiddenTitle" runat="server" />
    资源类型<asp:DropDownList ID="DropDownList1" runat="server"><asp:ListItem Value="0">全部</asp:ListItem><asp:ListItem Value="1">文档</asp:ListItem><asp:ListItem Value="2">音频</asp:ListItem><asp:ListItem Value="3">视频</asp:ListItem><asp:ListItem Value="4">其他视频</asp:ListItem></asp:DropDownList>
    排序<asp:DropDownList ID="DropDownList2" runat="server"><asp:ListItem Value="0">按日期</asp:ListItem><asp:ListItem Value="1">按数量</asp:ListItem></asp:DropDownList>
    <asp:DropDownList ID="ddlActionType" runat="server"><asp:ListItem Value="0">前台访问</asp:ListItem><asp:ListItem Value="1">后台访问</asp:ListItem></asp:DropDownList>
    用户名<asp:TextBox ID="TextBoxUserName" runat="server" />
    从<asp:TextBox ID="txtStartTime" runat="server" />
    到<asp:TextBox ID="txtEndTime" runat="server" />
    <asp:Button ID="Querybutton" runat="server" Text="查询" OnClick="Querybutton_Click" />
    <asp:Button ID="btnExportAll" runat="server" Text="导出" OnClick="btnExportAll_Click" />
    <asp:Repeater ID="retUserList" runat="server" Visible="false">
        <ItemTemplate><div>
            <%# Eval("d") %> <%# Eval("ucd") %> <%# Eval("uc") %>
        </div></ItemTemplate>
    </asp:Repeater>
    <asp:Repeater ID="Repeater1" runat="server" Visible="false">
        <ItemTemplate><div>
            <%# Eval("d") %> <%# Eval("ucd") %> <%# Eval("uc") %>
        </div></ItemTemplate>
    </asp:Repeater>
    <asp:Repeater ID="Repeater2" runat="server" Visible="false">
        <ItemTemplate><div>
            <%# Eval("d") %> <%# Eval("ucd") %> <%# Eval("uc") %>
        </div></ItemTemplate>
    </asp:Repeater>
    <asp:Repeater ID="Repeater3" runat="server" Visible="false">
        <ItemTemplate><div>
            <%# Eval("d") %> <%# Eval("ucd") %> <%# Eval("uc") %>
        </div></ItemTemplate>
    </asp:Repeater>
    <asp:Repeater ID="Repeater4" runat="server" Visible="false">
        <ItemTemplate><div>
            <%# Eval("d") %> <%# Eval("ucd") %> <%# Eval("uc") %>
        </div></ItemTemplate>
    </asp:Repeater>
    <asp:Repeater ID="Repeater5" runat="server" Visible="false">
        <ItemTemplate><div>
            <%# Eval("d") %> <%# Eval("ucd") %> <%# Eval("uc") %>
        </div></ItemTemplate>
    </asp:Repeater>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
    <asp:Button ID="Querybutton2" runat="server" Text="最近7天" OnClick="Querybutton2_Click" />
    <asp:Button ID="Querybutton21" runat="server" Text="今天" OnClick="Querybutton21_Click" />
    <asp:Button ID="Querybutton22" runat="server" Text="昨天" OnClick="Querybutton22_Click" />
</asp:Content>
