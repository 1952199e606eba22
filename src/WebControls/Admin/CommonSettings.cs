/*
 * Admin settings control for testimonials that loads its layout from an .ascx template and edits
 * whether new testimonials are moderated. CreateChildControls instantiates the template into a
 * Container, which finds the checkbox and save button by ID. The checkbox starts from the
 * manager's value, and the save command writes the value back to the provider and then raises the
 * Save event. The manager is rebuilt whenever the ProviderName in view state differs from the
 * current manager's provider.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Cms.Engine.WebControls.Admin;
using Telerik.Libraries;
using Telerik.Libraries.WebControls.Admin;
using Telerik.Testimonials.Configuration;
using Telerik.Web;
using Telerik.Web.Data;
using Telerik.Web.UI;
using Telerik.Framework.Web;

namespace Telerik.Testimonials.WebControls.Admin
{
    public class CommonSettings : CompositeControl
    {
        /// <summary>
        /// Key for the Save event in the control's Events list; it is static, so every instance
        /// shares the one key object.
        /// </summary>
        public static object EventSaveKey = new object();

        private Container container;
        private ITemplate controlTemplate;
        private TestimonialsManager manager;

        public string ControlTemplatePath
        {
            get
            {
                object value = ViewState["ControlTemplatePath"];
                if (value != null)
                {
                    return (string)value;
                }
                else
                {
                    // Default template used until a path is stored in view state.
                    return "~/Sitefinity/Admin/ControlTemplates/Testimonials/CommonSettings.ascx";
                }
            }
            set
            {
                ViewState["ControlTemplatePath"] = value;
            }
        }

        public ITemplate ControlTemplate
        {
            get
            {
                if (controlTemplate == null)
                    return controlTemplate = ControlUtils.GetTemplate<DefaultTemplate>(this.ControlTemplatePath);

                return controlTemplate;
            }
            set
            {
                controlTemplate = value;
            }
        }

		public string ProviderName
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
					return string.Empty;
				}
			}
			set
			{
				ViewState["ProviderName"] = value;
			}
		}

		protected virtual TestimonialsManager Manager
		{
			get
			{
				// Compares against the live provider's name so that a changed ProviderName
				// produces a new manager.
				if (manager == null || manager.Provider.Name != ProviderName)
				{
					manager = new TestimonialsManager(ProviderName);
				}
				return manager;
			}
		}

		/// <summary>
		/// These empty overrides suppress the control's outer tag, so only the template markup
		/// renders.
		/// </summary>
		public override void RenderBeginTag(HtmlTextWriter writer)
		{
			// do nothing
		}

		public override void RenderEndTag(HtmlTextWriter writer)
		{
			// do nothing
		}

        protected override void CreateChildControls()
        {
            container = new Container(this);

            ControlTemplate.InstantiateIn(container);

            // Relies on the template having controls with IDs moderateNewTestimonials and saveBtn.
            container.ModerateTestimonials.Checked = Manager.ModerateNewTestimonials;
            container.SaveButton.Command += new CommandEventHandler(SaveButton_Command);

            Controls.Add(container);
        }

        private void SaveButton_Command(object sender, CommandEventArgs e)
        {
            // Writes the checkbox state to the provider before raising Save, so handlers see the
            // updated value.
            Manager.ModerateNewTestimonials = container.ModerateTestimonials.Checked;
            this.OnSave(e);
        }

        protected virtual void OnSave(CommandEventArgs e)
        {
            // Handlers added through the Save event are stored under EventSaveKey; with no
            // handler, nothing is raised.
            CommandEventHandler handler = (CommandEventHandler)Events[EventSaveKey];
            if (handler != null)
                handler(this, e);
        }

        public event CommandEventHandler Save
        {
            add
            {
                Events.AddHandler(EventSaveKey, value);
            }
            remove
            {
                Events.RemoveHandler(EventSaveKey, value);
            }
        }
    }

    /// <summary>
    /// Template that adds nothing; it is passed as the type argument to ControlUtils.GetTemplate.
    /// </summary>
    public class DefaultTemplate : ITemplate
    {
        public void InstantiateIn(Control container)
        {
        }
    }

    /// <summary>
    /// Wraps the instantiated template and finds its named controls on first access, caching each
    /// one for later reads.
    /// </summary>
    public class Container : Telerik.Cms.Web.UI.GenericContainer<CommonSettings>
    {
        public Container(CommonSettings owner)
            : base(owner)
        {

        }

        private ICheckBoxControl moderateTestimonials;

        public ICheckBoxControl ModerateTestimonials
        {
            get
            {
                if (moderateTestimonials == null)
                    moderateTestimonials = (ICheckBoxControl)FindControl(typeof(ICheckBoxControl), "moderateNewTestimonials", true);
                return moderateTestimonials;
            }
        }

        private IButtonControl saveBtn;

        public IButtonControl SaveButton
        {
            get
            {
                if (saveBtn == null)
                    saveBtn = (IButtonControl)FindControl(typeof(IButtonControl), "saveBtn", true);
                return saveBtn;
            }
        }        
    }
}
