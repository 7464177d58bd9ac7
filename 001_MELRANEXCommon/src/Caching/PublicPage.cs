/*
 * Checks on each page load that the session user may view the requested page. RelativePath strips
 * the site root from the request path. OnLoad compares that path with the PageLink of each entry
 * in the user's AuthorizedPages and redirects to the error page when none match.
 */
using MELRANEX.Common;
using System;
using System.Collections;
using System.Web.UI;

namespace MELRANEX.Common.Caching
{
	public class PublicPage : System.Web.UI.Page
	{
		private ApplicationBag _applicationBag;
		private string _RelativePath;

		public string RelativePath
		{
			get
			{
				// Example: with SiteRoot "/app/" and FilePath "/app/Pages/A.aspx" the result is
				// "Pages/A.aspx"; with root "/" only the leading slash is dropped.
				if (this.ApplicationBag.SiteRoot != "/")
				{
					_RelativePath = Request.FilePath.Replace(this.ApplicationBag.SiteRoot, "");
				}
				else
				{
					_RelativePath = Request.FilePath.Substring(1);
				}

				return _RelativePath;
			}
		}

		public ApplicationBag ApplicationBag
		{
			get
			{
				if (null == _applicationBag)
				{
					_applicationBag = new ApplicationBag();
					Application["ApplicationBag"] = _applicationBag;
				}
				return (ApplicationBag)Application["ApplicationBag"];
			}
		}

		public User CurrentUser
		{
			get
			{

				if (null == Session["CurrentUser"])
				{
					return null;
				}
				else
				{
					return (User)Session["CurrentUser"];
				}
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			bool isAuthorized = false;
			DictionaryEntry de;
			// These two pages load without a user, so the redirect to the error page does not loop
			// back into this check.
			if ((this.RelativePath == "Pages/MainPage.aspx") || (this.RelativePath == "Pages/ErrorPage.aspx"))
			{
				base.OnLoad (e);
				return;
			}
			if ((this.CurrentUser != null) && (null != this.CurrentUser.AuthorizedPages))
			{
				IDictionaryEnumerator en = this.CurrentUser.AuthorizedPages.GetEnumerator();
				while (en.MoveNext())
				{
					de = (DictionaryEntry)en.Current;
					if (((Page)de.Value).PageLink ==  this.RelativePath)
					{
						isAuthorized = true;
						break;
					}
				}

				if (!isAuthorized)
				{
					Response.Redirect(this.ApplicationBag.SiteRoot + "Pages/ErrorPage.aspx");
				}
			}
			else
			{
				Response.Redirect(this.ApplicationBag.SiteRoot + "Pages/ErrorPage.aspx");
			}
			
			
			base.OnLoad (e);
		}
	}
}
