// Stand-in for the host CMS: what a module gives the host (toolbox items and its control panel).
using System;
using System.Collections.Generic;
using System.Web.UI;
using Telerik.Web.Interfaces;

namespace Telerik.Web
{
	public abstract class WebModule
	{
		public abstract string Name { get; }
		public abstract string Title { get; }
		public abstract string Description { get; }
		public abstract IList<IToolboxItem> Controls { get; }
		public abstract Control CreateControlPanel(TemplateControl parent);
	}

	public class ToolboxItem : IToolboxItem
	{
		public ToolboxItem(Type controlType)
		{
			ControlType = controlType;
		}

		public Type ControlType { get; private set; }
		public string DisplayName { get; set; }
		public string Description { get; set; }
	}
}

namespace Telerik.Web.Interfaces
{
	public interface IToolboxItem
	{
		Type ControlType { get; }
		string DisplayName { get; }
		string Description { get; }
	}
}

namespace Telerik.Framework
{
	/// <summary>
	/// Names the editor that the host's property grid uses for a property.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class WebEditorAttribute : Attribute
	{
		public WebEditorAttribute(string editorType)
		{
			EditorType = editorType;
		}

		public string EditorType { get; private set; }
	}
}
