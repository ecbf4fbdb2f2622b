<%@ Page Language="C#" MasterPageFile="~/Master/Users.master" AutoEventWireup="true" Inherits="FlexPaper_Edit" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <input type="hidden" id="HiddenUploadUserID" runat="server" />
    <input type="hidden" id="HiddenFlag" runat="server" />
    <input type="hidden" id="hdUpUpFile" runat="server" />
    <asp:Literal ID="ltlFile" runat="server" />
    <asp:TextBox ID="txtFlexPaperName" runat="server" />
    <asp:TextBox ID="TextBoxKeyWords" runat="server" />
    <asp:TextBox ID="TextBoxSecond" runat="server" />
    <asp:TextBox ID="TextBoxWidth" runat="server" />
    <asp:TextBox ID="TextBoxHeight" runat="server" />
    <asp:TextBox ID="TextBoxdpi" runat="server" />
    <asp:DropDownList ID="TextBoxRgb" runat="server" />
    <asp:TextBox ID="TextBoxdesigntool" runat="server" />
    <asp:DropDownList ID="DropDownList1" runat="server" />
    <asp:RadioButton ID="RadioButtonPicAuto" runat="server" />
    <asp:RadioButton ID="RadioButtonPic" runat="server" />
    <input type="hidden" id="hdUpUpFile2" runat="server" />
    <input type="hidden" id="Hiddenpic" runat="server" />
    <asp:Literal ID="ltlpicture" runat="server" />
    <table><tr><td id="Td1" runat="server"></td></tr></table>
    <asp:Literal ID="LiteralAd" runat="server" />
    <table><tr><td id="Td2" runat="server"></td></tr></table>
    <table><tr id="trad" runat="server"><td></td></tr></table>
    <asp:ListBox ID="ListBoxLevel1" runat="server" />
    <asp:ListBox ID="ListBoxLevel2" runat="server" />
    <asp:ListBox ID="ListBoxLevel3" runat="server" />
    <asp:ListBox ID="ListBoxLevel4" runat="server" />
    <input type="hidden" id="hiddenBookCID" runat="server" />
    <asp:DropDownList ID="ddlProvince" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProvince_SelectedChanged" />
    <asp:DropDownList ID="ddlCity" runat="server" />
    <asp:UpdatePanel ID="UpdatePanel1" runat="server" />
    <asp:Literal ID="e1_l" runat="server" />
    <asp:RadioButtonList ID="e1_d" runat="server" />
    <table><tr id="e1" runat="server"><td></td></tr></table>
    <asp:Literal ID="e2_l" runat="server" />
    <asp:RadioButtonList ID="e2_d" runat="server" />
    <table><tr id="e2" runat="server"><td></td></tr></table>
    <asp:Literal ID="e3_l" runat="server" />
    <asp:RadioButtonList ID="e3_d" runat="server" />
    <table><tr id="e3" runat="server"><td></td></tr></table>
    <asp:Literal ID="e4_l" runat="server" />
    <asp:RadioButtonList ID="e4_d" runat="server" />
    <table><tr id="e4" runat="server"><td></td></tr></table>
    <asp:TextBox ID="txtBrief" runat="server" />
    <asp:TextBox ID="TextBoxPageCount" runat="server" />
    <asp:RadioButtonList ID="ShareType" runat="server"><asp:ListItem Value="0" Selected="True">公开</asp:ListItem><asp:ListItem Value="1">指定读者群</asp:ListItem></asp:RadioButtonList>
    <asp:DropDownList ID="RadioButtonListShareFolder" runat="server" />
    <asp:TextBox ID="txtFolderName" runat="server" />
    <asp:TextBox ID="txtFolderDesc" runat="server" />
    <asp:Label ID="lableMsg" runat="server" />
    <asp:Button ID="Button1" runat="server" Text="新建文件夹" OnClick="btnAddAward_Click" />
    <asp:UpdatePanel ID="UpdatePanel2" runat="server" />
    <asp:RadioButton ID="RadioButtonNeed" runat="server" />
    <asp:RadioButton ID="RadioButton1" runat="server" GroupName="read" AutoPostBack="true" OnCheckedChanged="RadioButton2_CheckedChanged" />
    <asp:RadioButton ID="RadioButtonNo" runat="server" />
    <asp:TextBox ID="TextBoxFreePage" runat="server" />
    <asp:TextBox ID="TextBoxCostRead" runat="server" />
    <asp:RadioButton ID="RadioButtonDownload" runat="server" />
    <asp:RadioButton ID="RadioButtonDownloadNO" runat="server" />
    <asp:TextBox ID="TextBoxCost" runat="server" />
    <asp:DropDownList ID="DropDownListFlag" runat="server"><asp:ListItem Value="0">审核通过</asp:ListItem><asp:ListItem Value="-2">待审核</asp:ListItem></asp:DropDownList>
    <asp:Button ID="btnSubmit" runat="server" Text="保存" OnClick="btnSubmit_Click" />
    <asp:Button ID="benCancel" runat="server" Text="benCancel" OnClick="benCancel_Click" />
    <input type="hidden" id="HiddenID" runat="server" />
</asp:Content>
