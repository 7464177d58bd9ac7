<%@ Page Language="C#" Inherits="MELRANEX.Common.Caching.PublicPage" %>
<script runat="server">
    // Coming back to the main page logs the user out.
    void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
            Session.Remove("CurrentUser");
    }

    void Login_Click(object sender, EventArgs e)
    {
        if (Username.Text.Trim() == "")
        {
            Message.Text = "Enter a user name.";
            return;
        }
        int userID = MELRANEX.Common.User.CheckLogin(Username.Text, Password.Text);
        if (userID > 0)
        {
            MELRANEX.Common.User user = new MELRANEX.Common.User(userID);
            user.LoginDate = DateTime.Now;
            user.UpdateLoginDate();
            Session["CurrentUser"] = user;
            Response.Redirect(ApplicationBag.SiteRoot + "Pages/Dashboard.aspx");
        }
        else
        {
            Message.Text = "Wrong user name or password. False attempts: " + MELRANEX.Common.User.CheckUserLock(Username.Text);
        }
    }
</script>
<html>
<head><title>MELRANEX login</title></head>
<body>
    <form id="LoginForm" runat="server">
        <p>User name <asp:TextBox ID="Username" runat="server" /></p>
        <p>Password <asp:TextBox ID="Password" runat="server" TextMode="Password" /></p>
        <p><asp:Button ID="Login" runat="server" Text="Log in" OnClick="Login_Click" /></p>
        <p><asp:Label ID="Message" runat="server" /></p>
    </form>
</body>
</html>
