/*
 * Admin command panel for testimonials, built on the CMS command panel. After the base builds its
 * controls, it wires the review and published filter buttons, fills in the total, for-review and
 * published counts, and binds the tag list. Button and tag commands set a filter on the owning
 * ControlPanel and switch it back to its base mode. Visibility serves as the moderation state:
 * "Visible = False" marks testimonials awaiting review and "Visible = True" marks published ones,
 * and the same expressions drive both the counts and the filters.
 */
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Cms.Engine;
using Telerik.Cms.Engine.WebControls.Admin;
using Telerik.Cms.Web.UI;
using Telerik.Framework.Web;
using Telerik.Web.UI;
using Telerik.Libraries;

namespace Telerik.Testimonials.WebControls.Admin
{
	public class CommandPanel : Telerik.Cms.Engine.WebControls.Admin.CommandPanel
	{
		private TestimonialsManager manager;

		public CommandPanel(ControlPanel ctrlPanel)
			: base(ctrlPanel)
		{
		}

		/// <summary>
		/// Falls back to the configured default generic content provider when view state holds no
		/// name.
		/// </summary>
		public override string ProviderName
		{
			get
			{
				object value = ViewState["ProviderName"];
				if (value != null)
				{
					return (string)value;
				}
				else
				{
                    return TestimonialsManager.DefaultContentProvider;
				}
			}
			set
			{
				ViewState["ProviderName"] = value;
			}
		}

		private ControlPanel ControlPnl
		{
			get
			{
				return this.ControlPanel as ControlPanel;
			}
		}

		protected override void CreateChildControls()
		{
			// Runs the base first; the lookups below search the inherited container.
			base.CreateChildControls();

			// Created once per instance with the provider name current at this point; a later
			// change to ProviderName does not replace it.
			if (manager == null)
			{
				manager = new TestimonialsManager(this.ProviderName);
			}

			//Buttons
			Dictionary<string, Control> buttons = container.FindControls<IButtonControl>();

			// Every control is optional: if the template lacks an ID, GetControl returns null and
			// that wiring or count is skipped.
			IButtonControl forReviewBtn = GetControl(buttons, "forReviewButton") as IButtonControl;

			if (forReviewBtn != null)
			{
				forReviewBtn.CommandName = "ForReview";
				forReviewBtn.Command += new CommandEventHandler(this.button_Command);
			}

			IButtonControl publishedBtn = GetControl(buttons, "publishedButton") as IButtonControl;

			if (publishedBtn != null)
			{
				publishedBtn.CommandName = "Published";
				publishedBtn.Command += new CommandEventHandler(this.button_Command);
			}

			//Text controls
			Dictionary<string, Control> textControls = container.FindControls<ITextControl>();

			ITextControl allTestimonialsCount = GetControl(textControls, "allTestimonialsCount") as ITextControl;

			if(allTestimonialsCount != null)
			{
				allTestimonialsCount.Text = "(" + manager.ContentCount().ToString() + ")";
			}

			ITextControl forReviewCount = GetControl(textControls, "forReviewCount") as ITextControl;

			if(forReviewCount != null)
			{
				// These filter strings must match the ones button_Command sets, so that each count
				// agrees with the list its button shows.
				forReviewCount.Text = "(" + manager.ContentCount("Visible = False").ToString() + ")";
			}

			ITextControl publishedCount = GetControl(textControls, "publishedCount") as ITextControl;

			if(publishedCount != null)
			{
				publishedCount.Text = "(" + manager.ContentCount("Visible = True").ToString() + ")";
			}

			//Repeaters
			Dictionary<string, Control> repeaters = container.FindControls<Repeater>();

			Repeater tagsList = GetControl(repeaters, "tagsList") as Repeater;

			if (tagsList != null)
			{
				this.BindTagList(tagsList, this.manager);
			}
		}

		/// <summary>
		/// Runs the base handling, then maps the command name to a filter. "OpenContent" comes from
		/// tag links and carries the tag in its argument. Every command, including unknown ones,
		/// returns the panel to BaseMode.
		/// </summary>
		protected override void button_Command(object sender, CommandEventArgs e)
		{
			base.button_Command(sender, e);

			switch (e.CommandName)
			{
				case "ForReview":
					{
						ControlPnl.FilterExpression = "Visible = False";
						break;
					}
				case "Published":
					{
						ControlPnl.FilterExpression = "Visible = True";
						break;
					}
                case "OpenContent":
                    {
                        ControlPnl.TagFilter = e.CommandArgument.ToString();
                        break;
                    }
			}

			ControlPnl.Mode = DisplayMode.BaseMode;
		}

		private void BindTagList(Repeater repeater, TestimonialsManager manager)
		{
			// Requests all tags sorted by TagName; a null result leaves the repeater unbound.
			IList tagList = manager.GetTags(string.Empty, "TagName", false);
			if (tagList != null)
			{
				repeater.DataSource = tagList;
				// ItemCreated is attached before DataBind so that each item's tagLink gets hooked
				// up while the items are being created.
				repeater.ItemCreated += new RepeaterItemEventHandler(this.repeater_ItemCreated);
				repeater.DataBind();
			}
		}

		private void repeater_ItemCreated(object sender, RepeaterItemEventArgs e)
		{
			// Header, footer and separator items have no tag link, so only data items are wired.
			if (e.Item.ItemType == ListItemType.Item || e.Item.ItemType == ListItemType.AlternatingItem)
			{
				LinkButton link = e.Item.FindControl("tagLink") as LinkButton;
				if (link != null)
				{
					link.Command += new CommandEventHandler(this.button_Command);					
				}
			}
		}

		private void repeater_ItemCommand(object source, RepeaterCommandEventArgs e)
		{
			ControlPnl.TagFilter = e.CommandArgument.ToString();
			ControlPnl.Mode = DisplayMode.BaseMode;
		}

		/// <summary>
		/// Returns null for a missing ID instead of throwing, which lets callers treat each control
		/// as optional.
		/// </summary>
		private Control GetControl(Dictionary<string, Control> dictionary, string id)
		{
			Control control = null;
			if (dictionary.ContainsKey(id))
			{
				control = dictionary[id];
			}
			return control;
		}
	}
}
