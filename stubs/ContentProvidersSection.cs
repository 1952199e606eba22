// Stand-in for the host CMS: its configuration section ("telerik/cmsEngine") naming the content providers.
using System.Configuration;

namespace Telerik.Framework.Configuration
{
	public class ContentProvidersSection : ConfigurationSection
	{
		[ConfigurationProperty("defaultProvider")]
		public string DefaultProvider
		{
			get { return (string)base["defaultProvider"]; }
		}

		[ConfigurationProperty("defaultLibraryProvider")]
		public string DefaultLibraryProvider
		{
			get { return (string)base["defaultLibraryProvider"]; }
		}

		[ConfigurationProperty("providers")]
		public ProviderSettingsCollection Providers
		{
			get { return (ProviderSettingsCollection)base["providers"]; }
		}
	}
}
