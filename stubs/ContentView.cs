// Stand-in for the host CMS: the control that shows content items through templates.
using System;
using System.Collections;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Cms.Engine.ContentViewFiltering;
using Telerik.Cms.Web.UI;
using Telerik.Framework.Web;

namespace Telerik.Cms.Engine.WebControls
{
	public enum BehaviorModes
	{
		List,
		Single
	}

	/// <summary>
	/// List mode shows each filtered item through the item list template; single mode shows itemId,
	/// or the first filtered item when itemId is empty, through the single item template.
	/// </summary>
	public class ContentView : CompositeControl
	{
		protected Guid itemId;
		private ContentManager manager;
		private ContentFilterBuilder filterBuilder;
		private Control singleContainer;

		public virtual string ProviderName
		{
			get { return (string)ViewState["ProviderName"]; }
			set { ViewState["ProviderName"] = value; }
		}

		public virtual string ItemListTemplatePath
		{
			get { return (string)ViewState["ItemListTemplatePath"]; }
			set { ViewState["ItemListTemplatePath"] = value; }
		}

		public virtual string SingleItemTemplatePath
		{
			get { return (string)ViewState["SingleItemTemplatePath"]; }
			set { ViewState["SingleItemTemplatePath"] = value; }
		}

		public BehaviorModes BehaviorMode { get; set; }

		public Control SingleContainer
		{
			get { return singleContainer; }
		}

		protected ContentManager Manager
		{
			get
			{
				if (manager == null)
					manager = CreateManger(String.IsNullOrEmpty(ProviderName) ? GetDefaultContentProvider() : ProviderName);
				return manager;
			}
		}

		protected virtual ContentManager CreateManger(string providerName)
		{
			return new ContentManager(providerName);
		}

		protected virtual string GetDefaultContentProvider()
		{
			return null;
		}

		public ContentFilterBuilder GetFilterBuilder()
		{
			if (filterBuilder == null)
				filterBuilder = new ContentFilterBuilder();
			return filterBuilder;
		}

		protected virtual IList CreateDataSource()
		{
			return Manager.GetContent(string.Empty).Cast<IContent>().Where(GetFilterBuilder().Matches).ToList();
		}

		protected override void CreateChildControls()
		{
			if (BehaviorMode == BehaviorModes.Single)
			{
				CreateSingleContent();
				return;
			}
			foreach (IContent item in CreateDataSource())
				Controls.Add(CreateItem(ItemListTemplatePath, item));
		}

		protected virtual void CreateSingleContent()
		{
			IContent item = itemId != Guid.Empty ? Manager.GetContent(itemId) : CreateDataSource().Cast<IContent>().FirstOrDefault();
			singleContainer = item != null ? CreateItem(SingleItemTemplatePath, item) : new GenericContainer<ContentView>(this);
			Controls.Add(singleContainer);
		}

		private Control CreateItem(string templatePath, IContent item)
		{
			GenericContainer<ContentView> container = new GenericContainer<ContentView>(this);
			ControlUtils.GetTemplate<EmptyTemplate>(templatePath).InstantiateIn(container);
			SetItemMetadata(container, item);
			return container;
		}

		/// <summary>
		/// Fills each ITextControl whose ID is a metadata key of the item.
		/// </summary>
		protected virtual void SetItemMetadata(Control itemContainer, IContent contentItem)
		{
			FillMetadata(itemContainer, contentItem);
		}

		private static void FillMetadata(Control parent, IContent contentItem)
		{
			foreach (Control control in parent.Controls)
			{
				ITextControl text = control as ITextControl;
				object value = control.ID != null ? contentItem.GetMetaData(control.ID) : null;
				if (text != null && value != null)
					text.Text = value.ToString();
				FillMetadata(control, contentItem);
			}
		}
	}
}
