<%@ Page Language="C#" MasterPageFile="~/Master/Admin.master" AutoEventWireup="true" Inherits="News_SiteConfig" %>
<%@ Register Src="~/UserControl/PermValidator.ascx" TagName="PermValidator" TagPrefix="uc" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <uc:PermValidator ID="PermValidator1" runat="server" />
    注册奖励次数<asp:TextBox ID="Reg_RewardsCount" runat="server" />
    同一IP奖励次数<asp:TextBox ID="Reg_IPRewardsCount" runat="server" />
    <br />允许注册<asp:RadioButtonList ID="Reg_IsAllow" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="1">是</asp:ListItem><asp:ListItem Value="0">否</asp:ListItem></asp:RadioButtonList>
    未注册提示<asp:TextBox ID="Site_Mode_NoRegTip" runat="server" />
    <br />站点模式<asp:RadioButtonList ID="Site_Mode" runat="server" RepeatDirection="Horizontal"><asp:ListItem Value="0">开放</asp:ListItem><asp:ListItem Value="1">会员</asp:ListItem><asp:ListItem Value="2">关闭</asp:ListItem></asp:RadioButtonList>
    转向页<asp:TextBox ID="Site_Mode_RedirectHtml" runat="server" />
    <asp:Button ID="subbutton" runat="server" Text="保存" OnClick="subbutton_Click" />
</asp:Content>
