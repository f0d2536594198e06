<%@ Page Language="C#" Inherits="BasePage" %>
<script runat="server">
    protected void Page_PreInit(object sender, EventArgs e)
    {
        CheckUser = false;
        if (Request.QueryString["logout"] == "1")
        {
            Session.Abandon();
        }
    }
</script>
<!DOCTYPE html>
<html>
<head><title>Sign in</title></head>
<body>
    <h1>Sign in</h1>
    <form id="login">
        <label>Username <input name="Username" /></label>
        <label>Password <input name="Password" type="password" /></label>
        <label><input name="RememberMe" type="checkbox" /> Remember me</label>
        <button type="submit">Sign in</button>
        <p id="message"></p>
    </form>
    <script>
        document.getElementById('login').onsubmit = function (e) {
            e.preventDefault();
            var f = e.target;
            var args = { Username: f.Username.value, Password: f.Password.value, RememberMe: f.RememberMe.checked, KeepMeLoggedIn: false };
            fetch('../WebService/global/wsGlobal.asmx/LoginUser', { method: 'POST', credentials: 'same-origin',
                headers: { 'Content-Type': 'application/json; charset=utf-8' }, body: JSON.stringify(args) })
                .then(function (r) { return r.json(); })
                .then(function (r) {
                    if (r.d === true) { location.href = '../default.aspx'; }
                    else { document.getElementById('message').textContent = typeof r.d === 'string' ? r.d : 'Sign-in failed.'; }
                });
        };
    </script>
</body>
</html>
