// Stand-in for the host CMS: the admin control panel, its command panels and the tag editor contract.
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Cms.Web.UI;
using Telerik.Framework.Web;

namespace Telerik.Cms.Engine.WebControls.Admin
{
	/// <summary>
	/// Shows the command panels and, below them, the manager's items narrowed by FilterExpression
	/// and TagFilter.
	/// </summary>
	public class ControlPanel : CompositeControl
	{
		public virtual string ProviderName
		{
			get { return (string)ViewState["ProviderName"]; }
			set { ViewState["ProviderName"] = value; }
		}

		public string FilterExpression
		{
			get { return (string)ViewState["FilterExpression"]; }
			set { ViewState["FilterExpression"] = value; }
		}

		public string TagFilter
		{
			get { return (string)ViewState["TagFilter"]; }
			set { ViewState["TagFilter"] = value; }
		}

		protected virtual CommandPanel[] CreateCommandPanels()
		{
			return new CommandPanel[0];
		}

		protected virtual Control CreateContentArea()
		{
			return new ContentList(this);
		}

		protected override void CreateChildControls()
		{
			foreach (CommandPanel panel in CreateCommandPanels())
				Controls.Add(panel);
			Controls.Add(CreateContentArea());
		}

		/// <summary>
		/// Written at render time, so that a command's filters show on the same response.
		/// </summary>
		private class ContentList : Control
		{
			private readonly ControlPanel owner;

			public ContentList(ControlPanel owner)
			{
				this.owner = owner;
			}

			protected override void Render(HtmlTextWriter writer)
			{
				ContentManager manager = new ContentManager(owner.ProviderName);
				writer.Write("<ul class=\"contentList\">");
				foreach (IContent item in manager.GetContent(owner.FilterExpression))
				{
					if (!String.IsNullOrEmpty(owner.TagFilter) && !manager.GetTags(item.ID).Cast<ITag>().Any(tag => tag.TagName == owner.TagFilter))
						continue;
					writer.Write("<li><a href=\"{0}\">{1}</a> {2}</li>", ResolveUrl("~/Edit.aspx?id=" + item.ID),
						HttpUtility.HtmlEncode(item.GetMetaData("Title")), Equals(item.GetMetaData("Visible"), true) ? "Visible" : "Hidden");
				}
				writer.Write("</ul>");
			}
		}
	}

	public class CommandPanel : CompositeControl
	{
		private readonly ControlPanel controlPanel;
		protected GenericContainer<CommandPanel> container;

		public CommandPanel(ControlPanel controlPanel)
		{
			this.controlPanel = controlPanel;
		}

		public ControlPanel ControlPanel
		{
			get { return controlPanel; }
		}

		public virtual string ProviderName
		{
			get { return (string)ViewState["ProviderName"]; }
			set { ViewState["ProviderName"] = value; }
		}

		public string ControlTemplatePath { get; set; }

		/// <summary>
		/// Wires the template's "allButton", which shows every item.
		/// </summary>
		protected override void CreateChildControls()
		{
			container = new GenericContainer<CommandPanel>(this);
			ControlUtils.GetTemplate<EmptyTemplate>(ControlTemplatePath).InstantiateIn(container);
			IButtonControl allButton = container.FindControl(typeof(IButtonControl), "allButton", true) as IButtonControl;
			if (allButton != null)
				allButton.Command += button_Command;
			Controls.Add(container);
		}

		/// <summary>
		/// Clears the panel's filters.
		/// </summary>
		protected virtual void button_Command(object sender, CommandEventArgs e)
		{
			controlPanel.FilterExpression = null;
			controlPanel.TagFilter = null;
		}
	}
}

namespace Telerik.Cms.Engine.WebControls.Tags
{
	public interface ITagEditor
	{
		string ProviderName { get; set; }
		Guid ContentId { get; set; }
		void SaveTags(Guid contentId);
	}
}
