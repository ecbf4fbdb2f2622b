<%@ Page Language="C#" MasterPageFile="~/Master/Default.master" AutoEventWireup="true" Inherits="UserGroup" %>
<%@ Register Assembly="AspNetPager" Namespace="Wuqi.Webdiyer" TagPrefix="webdiyer" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <h2><%= HttpUtility.HtmlEncode(curUser.Name) %></h2>
    <asp:HiddenField ID="hiddenLevel1" runat="server" Value="0" />
    <asp:HiddenField ID="hiddenLevel2" runat="server" Value="0" />
    <asp:Repeater ID="Repeater1" runat="server">
        <ItemTemplate><a href="#" onclick="document.getElementById('<%= hiddenLevel1.ClientID %>').value='<%# Eval("ID") %>';"><%# HttpUtility.HtmlEncode(Eval("Name") + "") %></a> </ItemTemplate>
    </asp:Repeater>
    <asp:LinkButton ID="linkbutton0" runat="server" OnClick="linkbuttonZiyuan_Click" OnClientClick="document.getElementById('<%= hiddenLevel2.ClientID %>').value='0';">全部</asp:LinkButton>
    <asp:LinkButton ID="linkbutton1" runat="server" OnClick="linkbuttonZiyuan_Click" OnClientClick="document.getElementById('<%= hiddenLevel2.ClientID %>').value='1';">文档</asp:LinkButton>
    <asp:LinkButton ID="linkbutton2" runat="server" OnClick="linkbuttonZiyuan_Click" OnClientClick="document.getElementById('<%= hiddenLevel2.ClientID %>').value='2';">视频</asp:LinkButton>
    <asp:LinkButton ID="linkbutton3" runat="server" OnClick="linkbuttonZiyuan_Click" OnClientClick="document.getElementById('<%= hiddenLevel2.ClientID %>').value='3';">音频</asp:LinkButton>
    <asp:LinkButton ID="linkbutton4" runat="server" OnClick="linkbuttonZiyuan_Click" OnClientClick="document.getElementById('<%= hiddenLevel2.ClientID %>').value='4';">图片</asp:LinkButton>
    <asp:LinkButton ID="linkbutton5" runat="server" OnClick="linkbuttonZiyuan_Click" OnClientClick="document.getElementById('<%= hiddenLevel2.ClientID %>').value='5';">压缩包</asp:LinkButton>
    <asp:LinkButton ID="linkbutton6" runat="server" OnClick="linkbuttonZiyuan_Click" OnClientClick="document.getElementById('<%= hiddenLevel2.ClientID %>').value='6';">电子书</asp:LinkButton>
    <asp:LinkButton ID="linkbutton7" runat="server" OnClick="linkbuttonZiyuan_Click" OnClientClick="document.getElementById('<%= hiddenLevel2.ClientID %>').value='7';">表格</asp:LinkButton>
    <asp:LinkButton ID="linkbutton8" runat="server" OnClick="linkbuttonZiyuan_Click" OnClientClick="document.getElementById('<%= hiddenLevel2.ClientID %>').value='8';">演示</asp:LinkButton>
    <asp:LinkButton ID="linkbutton9" runat="server" OnClick="linkbuttonZiyuan_Click" OnClientClick="document.getElementById('<%= hiddenLevel2.ClientID %>').value='9';">文本</asp:LinkButton>
    <asp:LinkButton ID="linkbutton10" runat="server" OnClick="linkbuttonZiyuan_Click" OnClientClick="document.getElementById('<%= hiddenLevel2.ClientID %>').value='10';">其他</asp:LinkButton>
    <asp:Repeater ID="rpFlexPaper" runat="server">
        <ItemTemplate><div><a href="p-<%# Eval("ID") %>.html"><%# HttpUtility.HtmlEncode(Eval("Title") + "") %></a></div></ItemTemplate>
    </asp:Repeater>
    <webdiyer:AspNetPager ID="AspNetPager1" runat="server" PageSize="20" OnPageChanged="AspNetPager1_PageChanged" />
    <asp:Repeater ID="Repeater2" runat="server">
        <ItemTemplate><a href="UserGroup.aspx?id=<%# Eval("ID") %>"><%# HttpUtility.HtmlEncode(Eval("Name") + "") %></a><br /></ItemTemplate>
    </asp:Repeater>
    <asp:DataList ID="DataList2" runat="server" RepeatColumns="4">
        <ItemTemplate><%# HttpUtility.HtmlEncode(Eval("UserName") + "") %></ItemTemplate>
    </asp:DataList>
</asp:Content>
