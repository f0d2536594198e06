<%@ Page Language="C#" Inherits="BasePage" %>
<script runat="server">
    protected void Page_PreInit(object sender, EventArgs e)
    {
        CheckPasswordExpiry = false;
    }
</script>
<!DOCTYPE html>
<html>
<head><title>Profile</title></head>
<body>
    <h1>Profile of <%= HttpUtility.HtmlEncode(MyUser.Username) %></h1>
    <p>Please change your password before you go on.</p>
    <p><a href="../default.aspx">Home</a></p>
</body>
</html>
