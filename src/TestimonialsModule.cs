/*
 * Registers testimonials as a CMS web module. Its name, title and description come from the
 * Messages resources, the toolbox offers a testimonials view and a submit-testimonial control, and
 * the admin area shows a new ControlPanel.
 */
using System.Collections.Generic;
using System.Web.UI;
using Telerik.Cms.Engine;
using Telerik.Cms.Engine.WebControls;
using Telerik.Web;
using Telerik.Web.Interfaces;
using Telerik.Testimonials.WebControls;
using Telerik.Testimonials.WebControls.Admin;
using Telerik.Testimonials.Resources;

namespace Telerik.Testimonials
{
	public class TestimonialsModule : WebModule
	{
		public override string Name
		{
			get
			{
				return Messages.ModuleName;
			}
		}

		public override string Title
		{
			get
			{
				return Messages.ModuleTitle;
			}
		}

		public override string Description
		{
			get
			{
				return Messages.ModuleDescription;
			}
		}

		public override IList<IToolboxItem> Controls
		{
			get
			{
				// Builds a new list on each read, so a caller that changes it does not affect
				// later reads.
				return new List<IToolboxItem>(new IToolboxItem[] { new TestimonialsViewToolboxItem(), new SubmitTestimonialToolboxItem()});
			}
		}

		public override Control CreateControlPanel(TemplateControl parent)
		{
			return new ControlPanel();
		}
	}
}
