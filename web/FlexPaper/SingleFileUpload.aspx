<%@ Page Language="C#" AutoEventWireup="true" Inherits="FlexPaper_SingleFileUpload" %>
<%@ Register Assembly="Brettle.Web.NeatUpload" Namespace="Brettle.Web.NeatUpload" TagPrefix="Upload" %>
<!DOCTYPE html>
<html xmlns="http://www.w3.org/1999/xhtml">
<head>
    <meta http-equiv="Content-Type" content="text/html; charset=utf-8" />
    <script type="text/javascript">function Success(fileId, name, tempFileName, size) { if (parent !== window) parent.Success(fileId, name, tempFileName, size); }</script>
</head>
<body>
<form id="Form1" runat="server">
    <Upload:InputFile ID="AttachFile" runat="server" />
    <Upload:ProgressBar ID="ProgressBar1" runat="server" />
    <asp:Button ID="BtnUP" runat="server" Text="上传" OnClick="Button1_Click" />
    <asp:Label ID="Label1" runat="server" />
</form>
</body>
</html>
