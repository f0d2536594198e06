<%@ Page Language="C#" Inherits="BasePage" %>
<!DOCTYPE html>
<html>
<head><title><%= CAppManager.AppName %></title></head>
<body>
    <h1><%= CAppManager.AppName %></h1>
    <p>Signed in as <%= HttpUtility.HtmlEncode(MyUser.Username) %>. <a href="global/login.aspx?logout=1">Sign out</a></p>
</body>
</html>
