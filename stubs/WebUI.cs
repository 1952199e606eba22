// Stand-in for the host CMS: template loading, template containers and list controls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Framework.Web
{
	public static class ControlUtils
	{
		/// <summary>
		/// The user control at path as a template, or new T() where there is none.
		/// </summary>
		public static ITemplate GetTemplate<T>(string path) where T : ITemplate, new()
		{
			Page page = HttpContext.Current == null ? null : HttpContext.Current.Handler as Page;
			if (page == null || String.IsNullOrEmpty(path) || !File.Exists(HostingEnvironment.MapPath(path)))
				return new T();
			return new UserControlTemplate(page, path);
		}

		/// <summary>
		/// Moves the user control's controls into the container, so that they are found by ID there.
		/// </summary>
		private class UserControlTemplate : ITemplate
		{
			private readonly Page page;
			private readonly string path;

			public UserControlTemplate(Page page, string path)
			{
				this.page = page;
				this.path = path;
			}

			public void InstantiateIn(Control container)
			{
				Control userControl = page.LoadControl(path);
				while (userControl.Controls.Count > 0)
					container.Controls.Add(userControl.Controls[0]);
			}
		}
	}

	public class EmptyTemplate : ITemplate
	{
		public void InstantiateIn(Control container)
		{
		}
	}
}

namespace Telerik.Cms.Web.UI
{
	public class GenericContainer<T> : Control, INamingContainer
	{
		private readonly bool recursive;

		public GenericContainer(T owner)
			: this(owner, false)
		{
		}

		/// <summary>
		/// recursive: whether FindRequiredControl searches below the container's own children.
		/// </summary>
		public GenericContainer(T owner, bool recursive)
		{
			this.recursive = recursive;
		}

		public Control FindControl(Type type, string id, bool recursive)
		{
			return Find(this, type, id, recursive);
		}

		public TControl FindRequiredControl<TControl>(string id) where TControl : class
		{
			TControl control = FindControl(typeof(TControl), id, recursive) as TControl;
			if (control == null)
				throw new InvalidOperationException("The template has no " + typeof(TControl).Name + " with ID '" + id + "'.");
			return control;
		}

		/// <summary>
		/// Every control of type TControl below the container, keyed by ID.
		/// </summary>
		public Dictionary<string, Control> FindControls<TControl>()
		{
			Dictionary<string, Control> found = new Dictionary<string, Control>();
			Collect<TControl>(this, found);
			return found;
		}

		private static Control Find(Control parent, Type type, string id, bool recursive)
		{
			foreach (Control control in parent.Controls)
			{
				if (control.ID == id && type.IsInstanceOfType(control))
					return control;
				Control found = recursive ? Find(control, type, id, true) : null;
				if (found != null)
					return found;
			}
			return null;
		}

		private static void Collect<TControl>(Control parent, Dictionary<string, Control> found)
		{
			foreach (Control control in parent.Controls)
			{
				if (control is TControl && control.ID != null)
					found[control.ID] = control;
				Collect<TControl>(control, found);
			}
		}
	}
}

namespace Telerik.Web.UI
{
	public class CheckBoxOrderList : CheckBoxList
	{
	}
}
