<%@ Page Language="C#" MasterPageFile="~/Master/Users.master" AutoEventWireup="true" Inherits="FlexPaper_EditDeal" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <script type="text/javascript">
        function setCategory(list) { document.getElementById('<%= hiddenBookCID.ClientID %>').value = list.value; }
        function Success() { alert('保存成功！'); }
    </script>
    标题<asp:TextBox ID="txtFlexPaperName" runat="server" /><br />
    文档<asp:Literal ID="ltlFile" runat="server" /><input type="hidden" id="hdUpUpFile" runat="server" /><br />
    封面<asp:RadioButton ID="RadioButtonPicAuto" runat="server" GroupName="pic" Text="自动生成" /><asp:RadioButton ID="RadioButtonPic" runat="server" GroupName="pic" Text="上传" />
    <input type="hidden" id="hdUpUpFile2" runat="server" /><asp:Literal ID="ltlpicture" runat="server" />
    <table><tr id="trad" runat="server"><td>附件<asp:Literal ID="LiteralAd" runat="server" /></td></tr></table>
    关键字<asp:TextBox ID="TextBoxKeyWords" runat="server" /><br />
    分类<asp:ListBox ID="ListBoxLevel1" runat="server" onchange="setCategory(this)" /><asp:ListBox ID="ListBoxLevel2" runat="server" onchange="setCategory(this)" /><asp:ListBox ID="ListBoxLevel3" runat="server" onchange="setCategory(this)" /><asp:ListBox ID="ListBoxLevel4" runat="server" onchange="setCategory(this)" />
    <input type="hidden" id="hiddenBookCID" runat="server" /><br />
    简介<asp:TextBox ID="txtBrief" runat="server" TextMode="MultiLine" /><br />
    页数<asp:TextBox ID="TextBoxPageCount" runat="server" /><br />
    文件夹<asp:DropDownList ID="RadioButtonListShareFolder" runat="server" /><br />
    在线阅读<asp:RadioButton ID="RadioButtonNeed" runat="server" GroupName="read" Text="允许" /><asp:RadioButton ID="RadioButtonNo" runat="server" GroupName="read" Text="不允许" /><br />
    免费页数<asp:TextBox ID="TextBoxFreePage" runat="server" /> 全文阅读售价<asp:TextBox ID="TextBoxCostRead" runat="server" /><br />
    下载<asp:RadioButton ID="RadioButtonDownload" runat="server" GroupName="down" Text="允许" /><asp:RadioButton ID="RadioButtonDownloadNO" runat="server" GroupName="down" Text="不允许" /><br />
    全文下载售价<asp:TextBox ID="TextBoxCost" runat="server" /><br />
    状态<asp:DropDownList ID="DropDownListFlag" runat="server"><asp:ListItem Value="0">审核通过</asp:ListItem><asp:ListItem Value="-2">待审核</asp:ListItem></asp:DropDownList><br />
    <asp:Button ID="btnSubmit" runat="server" Text="保存" OnClick="btnSubmit_Click" />
    <asp:Button ID="benCancel" runat="server" Text="取消" OnClick="benCancel_Click" />
    <input type="hidden" id="HiddenID" runat="server" />
</asp:Content>
