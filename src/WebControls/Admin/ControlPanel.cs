/*
 * Hosts the module's admin panel and switches its content area between the base list and a
 * CommonSettings editor. The mode lives in ViewState, and setting it clears ChildControlsCreated.
 * That makes CreateChildControls run again, and CreateContentArea then builds the area for the new
 * mode. The Settings link switches to CommonSettings, and the settings control's Save event
 * switches back to BaseMode. ProviderName falls back to TestimonialsManager.DefaultContentProvider
 * and is handed on to the settings control.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Telerik.Testimonials.WebControls.Admin
{
	/// <summary>
	/// The module's admin panel: the testimonials list, or CommonSettings in DisplayMode.CommonSettings.
	/// </summary>
	public class ControlPanel : Telerik.Cms.Engine.WebControls.Admin.ControlPanel
	{
		/// <summary>
		/// Kept across postbacks; a change rebuilds the panel, so it shows on the same response.
		/// </summary>
		public DisplayMode Mode
		{
			get
			{
				object value = ViewState["Mode"];
				// A missing ViewState entry, as on a first request, reads as BaseMode.
				if (value != null)
				{
					return (DisplayMode)value;
				}
				return DisplayMode.BaseMode;
			}
			set
			{
				ViewState["Mode"] = value;
				ChildControlsCreated = false;
			}
		}

		public override string ProviderName
		{
			get
			{
				// Both null and an empty string fall back, so an unconfigured panel still names a
				// provider.
				if (String.IsNullOrEmpty(base.ProviderName))
				{
					return TestimonialsManager.DefaultContentProvider;
				}
				return base.ProviderName;
			}
			set
			{
				base.ProviderName = value;
			}
		}

		protected override Telerik.Cms.Engine.WebControls.Admin.CommandPanel[] CreateCommandPanels()
		{
			CommandPanel commandPanel = new CommandPanel(this);
			commandPanel.ID = "commandPanel";
			commandPanel.ControlTemplatePath = "~/Sitefinity/Admin/ControlTemplates/Testimonials/CommandPanel.ascx";
			return new Telerik.Cms.Engine.WebControls.Admin.CommandPanel[] { commandPanel };
		}

		protected override void CreateChildControls()
		{
			base.CreateChildControls();

			LinkButton settingsLink = new LinkButton();
			settingsLink.ID = "settingsLink";
			settingsLink.Text = "Settings";
			settingsLink.Click += new EventHandler(SettingsLink_Click);
			// The link is re-created with the same ID on every build, so its Click can still be
			// raised after a postback.
			Controls.Add(settingsLink);
		}

		protected override Control CreateContentArea()
		{
			if (Mode != DisplayMode.CommonSettings)
			{
				return base.CreateContentArea();
			}
			CommonSettings settings = new CommonSettings();
			settings.ID = "commonSettings";
			settings.ProviderName = ProviderName;
			settings.Save += new CommandEventHandler(Settings_Save);
			return settings;
		}

		private void SettingsLink_Click(object sender, EventArgs e)
		{
			Mode = DisplayMode.CommonSettings;
		}

		private void Settings_Save(object sender, CommandEventArgs e)
		{
			Mode = DisplayMode.BaseMode;
		}
	}
}
