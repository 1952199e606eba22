// Stand-in for the host CMS: content items, tags and the in-memory generic content provider.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration.Provider;

namespace Telerik.Cms.Engine
{
	public interface IContent
	{
		Guid ID { get; }
		object Content { get; set; }
		string MimeType { get; set; }
		string Url { get; set; }
		object GetMetaData(string key);
		void SetMetaData(string key, object value);
	}

	public class ContentItem : IContent
	{
		private readonly Dictionary<string, object> metaData = new Dictionary<string, object>();

		public ContentItem(Guid id)
		{
			ID = id;
		}

		public Guid ID { get; private set; }
		public object Content { get; set; }
		public string MimeType { get; set; }
		public string Url { get; set; }

		/// <summary>
		/// Null when the item has no value under that key.
		/// </summary>
		public object GetMetaData(string key)
		{
			object value;
			metaData.TryGetValue(key, out value);
			return value;
		}

		public void SetMetaData(string key, object value)
		{
			metaData[key] = value;
		}
	}

	public interface ITag
	{
		string TagName { get; }
	}

	public class Tag : ITag
	{
		public Tag(string tagName)
		{
			TagName = tagName;
		}

		public string TagName { get; private set; }
	}

	public enum UrlCacheMode
	{
		All
	}

	/// <summary>
	/// Keeps items and their tags in memory; made once per application by ContentManager.
	/// </summary>
	public class GenericContentProvider : ProviderBase
	{
		internal readonly List<IContent> Items = new List<IContent>();
		internal readonly Dictionary<Guid, List<string>> Tags = new Dictionary<Guid, List<string>>();

		public string ContentExtension { get; private set; }

		public override void Initialize(string name, NameValueCollection config)
		{
			ContentExtension = config["contentExtension"] ?? string.Empty;
			config.Remove("contentExtension");
			base.Initialize(name, config);
		}
	}
}
