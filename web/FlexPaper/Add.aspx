<%@ Page Language="C#" MasterPageFile="~/Master/Users.master" AutoEventWireup="true" Inherits="FlexPaper_Add" %>
<asp:Content ID="ContentMain" ContentPlaceHolderID="Content" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <asp:RadioButton ID="RadioButtonType2" runat="server" GroupName="type" Text="单个上传" />
    <iframe src="SingleFileUpload.aspx?id=<%= HiddenID.Value %>"></iframe>
    <asp:RadioButton ID="RadioButtonType" runat="server" GroupName="type" Text="批量上传" />
    <input type="file" multiple="multiple" onchange="UploadBatch(this)" />
    <script type="text/javascript">
        // SingleFileUpload.aspx (in the frame) answers Success(...); Uploadify.aspx answers ({...}) for each file
        function Success(fileId, name, tempFileName, size) {
            document.getElementById("<%= hdUpUpFileName.ClientID %>").value = name;
            document.getElementById("<%= HiddenTempFileName.ClientID %>").value = tempFileName;
            document.getElementById("<%= hdUpUpFileSize.ClientID %>").value = size;
        }
        function UploadBatch(input) {
            for (var i = 0; i < input.files.length; i++) {
                var data = new FormData();
                data.append("Filedata", input.files[i]);
                var request = new XMLHttpRequest();
                request.open("POST", "Uploadify.aspx?uid=<%= Global.LoginUser.ID %>", false);
                request.send(data);
                var answer = eval(request.responseText);
                if (!answer.SavedResult) { alert(answer.Alertinfo); continue; }
                document.getElementById("<%= HiddenIDList.ClientID %>").value += answer.IDList + ",";
                document.getElementById("<%= HiddenTempFileName.ClientID %>").value = answer.TempFileName;
            }
        }
    </script>
    <input type="hidden" id="hdUpUpFile" runat="server" />
    <input type="hidden" id="hdUpUpFileName" runat="server" />
    <input type="hidden" id="HiddenIDList" runat="server" />
    <input type="hidden" id="hdUpUpFileSize" runat="server" />
    <asp:Literal ID="ltlFile" runat="server" />
    <asp:TextBox ID="txtFlexPaperName" runat="server" />
    <asp:TextBox ID="TextBoxKeyWords" runat="server" />
    <asp:TextBox ID="TextBoxSecond" runat="server" />
    <asp:TextBox ID="TextBoxWidth" runat="server" />
    <asp:TextBox ID="TextBoxHeight" runat="server" />
    <asp:RadioButton ID="RadioButtonPicAuto" runat="server" />
    <asp:RadioButton ID="RadioButtonPic" runat="server" />
    <input type="hidden" id="hdUpUpFile2" runat="server" />
    <asp:Literal ID="ltlpicture" runat="server" />
    <input type="hidden" id="hdUpUpFileAttachment" runat="server" />
    <input type="hidden" id="HiddenAttachmentPath" runat="server" />
    <asp:ListBox ID="ListBoxLevel1" runat="server" />
    <asp:ListBox ID="ListBoxLevel2" runat="server" />
    <asp:ListBox ID="ListBoxLevel3" runat="server" />
    <asp:ListBox ID="ListBoxLevel4" runat="server" />
    <input type="hidden" id="hiddenBookCID" runat="server" />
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
    <asp:DropDownList ID="ddlProvince" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlProvince_SelectedChanged"><asp:ListItem Value="-1">请选择</asp:ListItem></asp:DropDownList>
    <asp:DropDownList ID="ddlCity" runat="server"><asp:ListItem Value="-1">请选择</asp:ListItem></asp:DropDownList>
    <asp:UpdatePanel ID="UpdatePanel1" runat="server" />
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
    <input type="hidden" id="HiddenTempFileName" runat="server" />
</asp:Content>
