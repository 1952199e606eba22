// Stand-in for the host CMS: the content manager over the providers of the "telerik/cmsEngine" section.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Configuration.Provider;
using System.Linq;
using System.Web.Configuration;
using Telerik.Framework.Configuration;

namespace Telerik.Cms.Engine
{
	public class ContentManager
	{
		private static readonly object providersLock = new object();
		private static ProviderCollection providers;
		private readonly GenericContentProvider provider;

		public ContentManager()
			: this(null)
		{
		}

		/// <summary>
		/// An empty name takes DefaultProvider.
		/// </summary>
		public ContentManager(string providerName)
		{
			if (String.IsNullOrEmpty(providerName))
				providerName = DefaultProvider;
			provider = (GenericContentProvider)Providers[providerName];
			if (provider == null)
				throw new ProviderException("No content provider is named '" + providerName + "'.");
		}

		internal static ContentProvidersSection Section
		{
			get { return (ContentProvidersSection)ConfigurationManager.GetSection("telerik/cmsEngine"); }
		}

		/// <summary>
		/// The providers are made once per application and shared by every manager.
		/// </summary>
		private static ProviderCollection Providers
		{
			get
			{
				lock (providersLock)
				{
					if (providers == null)
					{
						ProviderCollection collection = new ProviderCollection();
						ProvidersHelper.InstantiateProviders(Section.Providers, collection, typeof(GenericContentProvider));
						providers = collection;
					}
					return providers;
				}
			}
		}

		public virtual string DefaultProvider
		{
			get { return Section.DefaultProvider; }
		}

		public GenericContentProvider Provider
		{
			get { return provider; }
		}

		public IContent CreateContent(string mimeType)
		{
			IContent content = new ContentItem(Guid.NewGuid());
			content.MimeType = mimeType;
			return content;
		}

		public IContent GetContent(Guid id)
		{
			return provider.Items.Find(item => item.ID == id);
		}

		/// <summary>
		/// The items that match a "Key = Value" expression; an empty expression matches all.
		/// </summary>
		public IList GetContent(string filterExpression)
		{
			return provider.Items.Where(item => Matches(filterExpression, item.GetMetaData)).ToList();
		}

		public void SaveContent(IContent content)
		{
			if (!provider.Items.Contains(content))
				provider.Items.Add(content);
		}

		public int ContentCount()
		{
			return provider.Items.Count;
		}

		public int ContentCount(string filterExpression)
		{
			return GetContent(filterExpression).Count;
		}

		public IList GetTags(Guid contentId)
		{
			List<string> names;
			provider.Tags.TryGetValue(contentId, out names);
			return (names ?? new List<string>()).Select(name => new Tag(name)).ToList();
		}

		/// <summary>
		/// Every tag in use; sorted by "TagName", ascending or descending.
		/// </summary>
		public IList GetTags(string filterExpression, string sortExpression, bool descending)
		{
			IEnumerable<string> names = provider.Tags.Values.SelectMany(list => list).Distinct()
				.Where(name => Matches(filterExpression, key => key == "TagName" ? name : null));
			if (sortExpression == "TagName")
				names = descending ? names.OrderByDescending(name => name) : names.OrderBy(name => name);
			return names.Select(name => new Tag(name)).ToList();
		}

		/// <summary>
		/// The names become the item's set of tags.
		/// </summary>
		public void SaveTags(Guid contentId, IEnumerable<string> tagNames)
		{
			provider.Tags[contentId] = tagNames.Distinct().ToList();
		}

		/// <summary>
		/// "Key = Value": the value under Key, as text, must equal Value.
		/// </summary>
		private static bool Matches(string expression, Func<string, object> valueOf)
		{
			if (String.IsNullOrEmpty(expression))
				return true;
			string[] parts = expression.Split('=');
			return String.Equals(Convert.ToString(valueOf(parts[0].Trim())), parts[1].Trim(), StringComparison.OrdinalIgnoreCase);
		}
	}
}
