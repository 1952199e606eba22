// Stand-in for the host CMS: the metadata filters that a ContentView applies to its items.
using System.Collections.Generic;
using System.Linq;

namespace Telerik.Cms.Engine
{
	public enum MetaValueTypes
	{
		Bool
	}

	public enum SearchCondition
	{
		Equal
	}

	public enum JoinType
	{
		And
	}

	public class MetaSearchInfo
	{
		private readonly string key;
		private readonly object value;

		public MetaSearchInfo(MetaValueTypes valueType, string key, object value, SearchCondition condition, JoinType join)
		{
			this.key = key;
			this.value = value;
		}

		internal bool Matches(IContent item)
		{
			return Equals(item.GetMetaData(key), value);
		}
	}
}

namespace Telerik.Cms.Engine.ContentViewFiltering
{
	public class ContentFilterBuilder
	{
		private readonly List<MetaSearchInfo> filters = new List<MetaSearchInfo>();

		public void AddFilter(MetaSearchInfo filter)
		{
			filters.Add(filter);
		}

		/// <summary>
		/// The filters are joined with And.
		/// </summary>
		internal bool Matches(IContent item)
		{
			return filters.All(filter => filter.Matches(item));
		}
	}
}
