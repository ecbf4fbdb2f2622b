<%@ Page Language="C#" AutoEventWireup="true" Inherits="ChangeAuthPwd" %>
<html>
<head id="Head1" runat="server"><title>修改密码</title></head>
<body>
<form id="form1" runat="server">
    <asp:Label ID="LabelUserName" runat="server" />
    <asp:Panel ID="Panel1" runat="server">
        旧密码 <asp:TextBox ID="txtOldPwd" runat="server" TextMode="Password" />
        新密码 <asp:TextBox ID="txtNewPwd" runat="server" TextMode="Password" />
        确认密码 <asp:TextBox ID="txtCfmPwd" runat="server" TextMode="Password" />
        <asp:Button ID="btnSubmit" runat="server" Text="提交" OnClick="btnSubmit_Click" />
    </asp:Panel>
</form>
</body>
</html>
