/*
 * Reads the SiteRoot value from the application's appSettings configuration section.
 */
namespace MELRANEX.Common
{
	public class ApplicationBag
	{

		public string SiteRoot
		{
			get
			{
				return System.Configuration.ConfigurationSettings.AppSettings.Get("SiteRoot");
			}
		}
	}
}
