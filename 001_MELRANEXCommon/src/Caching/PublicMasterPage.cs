/*
 * Supplies master pages with the logged-in User from session state and an ApplicationBag for
 * building site-rooted URLs; when the session has no user, it redirects the browser to the main
 * page.
 */
using MELRANEX.Common;

namespace MELRANEX.Common.Caching
{
	public class PublicMasterPage : System.Web.UI.MasterPage
	{
		private ApplicationBag _applicationBag;

		public User CurrentUser
		{
			get
			{

				if (null == Session["CurrentUser"])
				{
					Response.Redirect(this.ApplicationBag.SiteRoot + "Pages/MainPage.aspx");
					return null;
				}
				else
				{
					return (User)Session["CurrentUser"];
				}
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
	}


}
