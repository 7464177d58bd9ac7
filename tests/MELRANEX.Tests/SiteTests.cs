/*
 * Drives the example site over real HTTP and checks its redirects, login outcomes and page text.
 * Some checks compare a page against values read through Db. Each test builds its own client, so
 * its cookie container carries one session from login to the pages visited after it. Login fetches
 * the main page and posts its hidden fields back with the credentials, and RedirectOf turns an
 * expected 302 into its Location. The last test calls PutControl and GetControl on a control
 * directly, without the server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;
using MELRANEX.Common.Caching;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The example site that example/start.sh serves, over HTTP with redirects not followed.
    /// </summary>
    public class SiteTests
    {
        /// <summary>
        /// Cookies are kept so the session set at login reaches later requests, and redirects are
        /// not followed so tests can read the 302 and its Location.
        /// </summary>
        static HttpClient Client()
        {
            HttpClientHandler handler = new HttpClientHandler { AllowAutoRedirect = false, CookieContainer = new CookieContainer() };
            return new HttpClient(handler) { BaseAddress = new Uri("http://127.0.0.1:8080/") };
        }

        static HttpResponseMessage Login(HttpClient client, string username, string password)
        {
            // The hidden inputs must be posted back. The regex only matches inputs whose
            // attributes come in the order type, name, id, value, and ToDictionary throws if two
            // share a name.
            string page = client.GetStringAsync("Pages/MainPage.aspx").Result;
            Dictionary<string, string> fields = Regex.Matches(page, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\"")
                .Cast<Match>().ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
            fields["Username"] = username;
            fields["Password"] = password;
            // The button's name and value go in the post, which is how a form post names the
            // button that was pressed.
            fields["Login"] = "Log in";
            return client.PostAsync("Pages/MainPage.aspx", new FormUrlEncodedContent(fields)).Result;
        }

        static string RedirectOf(HttpClient client, string path)
        {
            HttpResponseMessage response = client.GetAsync(path).Result;
            Assert.Equal(HttpStatusCode.Found, response.StatusCode);
            // OriginalString keeps the path as the server sent it, such as
            // "/Pages/ErrorPage.aspx", rather than resolving it against the base address.
            return response.Headers.Location.OriginalString;
        }

        [Fact]
        public void WithoutSessionDashboardSendsToErrorPageAndErrorPageToMainPage()
        {
            HttpClient client = Client();
            Assert.Equal("/Pages/ErrorPage.aspx", RedirectOf(client, "Pages/Dashboard.aspx"));
            Assert.Equal("/Pages/MainPage.aspx", RedirectOf(client, "Pages/ErrorPage.aspx"));
        }

        [Fact]
        public void WrongPasswordShowsTheFalseAttempts()
        {
            string page = Login(Client(), "guest", "wrong").Content.ReadAsStringAsync().Result;
            // The count is read after the post, so the page must show the value that this failed
            // login just stored.
            int count = Db.Int("SELECT FalseAttemptsCount FROM Users WHERE Username = 'guest'");
            Assert.True(count > 0);
            Assert.Contains("False attempts: " + count, page);
        }

        [Fact]
        public void DemoLogsInSeesItsNameAndKpisAndIsLoggedOutOnTheMainPage()
        {
            HttpClient client = Client();
            HttpResponseMessage login = Login(client, "demo", "demo");
            Assert.Equal(HttpStatusCode.Found, login.StatusCode);
            Assert.Equal("/Pages/Dashboard.aspx", login.Headers.Location.OriginalString);

            HttpResponseMessage dashboard = client.GetAsync("Pages/Dashboard.aspx").Result;
            Assert.Equal(HttpStatusCode.OK, dashboard.StatusCode);
            string page = dashboard.Content.ReadAsStringAsync().Result;
            Assert.Contains("Demo User", page);
            Assert.Contains("GetInstitutionBasedSatisfactionRate (Value)", page);
            Assert.Contains("GetInstitutionBasedSatisfactionRateMonthlyList (Monthly list)", page);

            // Visiting the main page ends the session, so afterwards the dashboard redirects as if
            // no one had logged in.
            Assert.Equal(HttpStatusCode.OK, client.GetAsync("Pages/MainPage.aspx").Result.StatusCode);
            Assert.Equal("/Pages/ErrorPage.aspx", RedirectOf(client, "Pages/Dashboard.aspx"));
        }

        [Fact]
        public void UserWithoutTheRoleIsSentToErrorPage()
        {
            HttpClient client = Client();
            // A 302 means the credentials were accepted; only the role check on the dashboard
            // turns the guest away.
            Assert.Equal(HttpStatusCode.Found, Login(client, "guest", "guest").StatusCode);
            Assert.Equal("/Pages/ErrorPage.aspx", RedirectOf(client, "Pages/Dashboard.aspx"));
            string page = client.GetStringAsync("Pages/ErrorPage.aspx").Result;
            Assert.Contains("Guest Visitor", page);
            Assert.Contains("not allowed", page);
        }

        [Fact]
        public void UserControlKeepsTheFirstControlOfAnIDAndSwallowsOneWithout()
        {
            PublicUserControl control = new PublicUserControl();
            Label first = new Label { ID = "name" };
            control.PutControl(first);
            // A second control with the same ID is ignored and one without an ID is dropped, so
            // the cache ends up holding only the first.
            control.PutControl(new Label { ID = "name" });
            control.PutControl(new Label());

            Assert.Same(first, control.GetControl("name"));
            Assert.Single(control.CachedControls);
            Assert.Null(control.GetControl("unknown"));
        }
    }
}
