/*
 * A composite form for submitting a testimonial. It builds its children from a template and finds
 * the fields by ID through SubmitTestimonialContainer. On the submit button's Command, it copies
 * the text fields and an optional uploaded picture into a new content item, saves the item through
 * the manager, and swaps the form for the thank-you message. CreateChildControls must run before
 * the handler, because the handler and UploadPicture read the container it sets.
 * SubmitTestimonialToolboxItem exposes the control to the host's toolbox.
 */
using System;
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Cms.Engine;
using Telerik.Cms.Web.UI;
using Telerik.Framework.Web;
using Telerik.Testimonials.Configuration;
using Telerik.Testimonials.Utilities;
using Telerik.Testimonials.WebControls.Admin;
using Telerik.Web;

namespace Telerik.Testimonials.WebControls
{
	/// <summary>
	/// The visitor's form for a new testimonial. It is saved visible unless new testimonials are
	/// moderated, and the form then gives way to the thank-you message.
	/// </summary>
	public class SubmitTestimonial : CompositeControl
	{
		/// <summary>
		/// Set only in CreateChildControls; SubmitButton_Command and UploadPicture read it without
		/// a null check.
		/// </summary>
		private SubmitTestimonialContainer container;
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
				return "~/Sitefinity/ControlTemplates/Testimonials/SubmitTestimonial.ascx";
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
				// The loaded template is cached in a field, not in ViewState, so it is resolved
				// again from ControlTemplatePath on every request; a path changed after the first
				// read has no effect until the next request.
				if (controlTemplate == null)
					controlTemplate = ControlUtils.GetTemplate<DefaultTemplate>(this.ControlTemplatePath);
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
				return string.Empty;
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
				// The manager is rebuilt whenever its provider's name differs from ProviderName,
				// so setting ProviderName switches the store on the next access.
				if (manager == null || manager.Provider.Name != ProviderName)
				{
					manager = new TestimonialsManager(ProviderName);
				}
				return manager;
			}
		}

		protected override void CreateChildControls()
		{
			container = new SubmitTestimonialContainer(this);
			// The template must already be instantiated here, because SubmitButton searches it for
			// an IButtonControl with ID "submitButton"; a template without one makes the next line
			// throw NullReferenceException.
			ControlTemplate.InstantiateIn(container);
			container.SubmitButton.Command += new CommandEventHandler(SubmitButton_Command);
			Controls.Add(container);
		}

		private void SubmitButton_Command(object sender, CommandEventArgs e)
		{
			// The button has validated the required fields before this runs.
			if (!Page.IsValid)
				return;

			IContent testimonial = Manager.CreateContent("text/plain");
			testimonial.Content = container.GetText("content");
			// Each key is also the ID looked up in the template, so every one of these IDs, plus
			// "content", must exist as an ITextControl, or GetText throws.
			foreach (string key in new string[] { "Name", "Title", "Company", "CompanySite", "Summary" })
			{
				testimonial.SetMetaData(key, container.GetText(key));
			}
			// Guid.Empty is stored when no file was posted.
			testimonial.SetMetaData("PictureID", UploadPicture());
			// With moderation on, Visible is stored as false, so the item is saved hidden.
			testimonial.SetMetaData("Visible", !Manager.ModerateNewTestimonials);
			Manager.SaveContent(testimonial);

			// Runs after the save in the same postback, so the response shows only the thank-you
			// message.
			container.Form.Visible = false;
			container.Message.Text = Resources.Messages.SubmitTestimonialDefaultMessage;
			((Control)container.Message).Visible = true;
		}

		/// <summary>
		/// Resizes the attached picture to 60 pixels through a Base64 temp file in TempFolder and
		/// uploads it into the "Testimonials" library; Guid.Empty when there is none.
		/// </summary>
		private Guid UploadPicture()
		{
			// Null when the template has no FileUpload with ID "picture"; that case also gives
			// Guid.Empty.
			FileUpload picture = container.Picture;
			if (picture == null || !picture.HasFile)
				return Guid.Empty;

			// CreateDirectory does nothing when the folder already exists, so this is safe to
			// repeat on every upload.
			string tempFolder = Page.Server.MapPath(ConfigHelper.Handler.TempFolder);
			Directory.CreateDirectory(tempFolder);
			// The 32-hex-digit name serves both as the temp file's base name and as the uploaded
			// item's name.
			string tempName = Guid.NewGuid().ToString("N");
			string tempFile = Path.Combine(tempFolder, tempName + ".txt");
			string contentType = picture.PostedFile.ContentType;
			Utils.EncodeWithString(picture.PostedFile.InputStream, contentType, tempFile);
			// The bytes are read back before the temp files for tempName are deleted, so the
			// upload does not depend on the temp file.
			byte[] image = Utils.GetBinaryData(tempFile);
			Utils.DeleteTempFiles(tempFolder, tempName);

			// The extension comes from the client's file name as given; for example, "me.PNG"
			// passes ".PNG" unchanged.
			return Manager.UploadImage(tempName, image, Path.GetExtension(picture.FileName), contentType, false);
		}
	}

	/// <summary>
	/// Finds the form's fields by ID in the template.
	/// </summary>
	public class SubmitTestimonialContainer : GenericContainer<SubmitTestimonial>
	{
		public SubmitTestimonialContainer(SubmitTestimonial owner)
			: base(owner)
		{
		}

		public string GetText(string id)
		{
			// FindControl returns null for a missing ID; the cast keeps the null, and reading Text
			// then throws NullReferenceException.
			return ((ITextControl)FindControl(typeof(ITextControl), id, true)).Text;
		}

		public FileUpload Picture
		{
			get
			{
				// Each property access searches the control tree again; no result is cached.
				return (FileUpload)FindControl(typeof(FileUpload), "picture", true);
			}
		}

		public IButtonControl SubmitButton
		{
			get
			{
				return (IButtonControl)FindControl(typeof(IButtonControl), "submitButton", true);
			}
		}

		public Control Form
		{
			get
			{
				// Any control type matches, as long as its ID is "form".
				return FindControl(typeof(Control), "form", true);
			}
		}

		public ITextControl Message
		{
			get
			{
				return (ITextControl)FindControl(typeof(ITextControl), "thankYouMessage", true);
			}
		}
	}

	/// <summary>
	/// Registers the submit form in the toolbox with a localized name and description.
	/// </summary>
	public class SubmitTestimonialToolboxItem : ToolboxItem
	{
		public SubmitTestimonialToolboxItem()
			: base(typeof(SubmitTestimonial))
		{
			// The resource strings are read when the item is constructed, so they use the culture
			// in effect at that moment.
			base.DisplayName = Resources.Messages.SubmitTestimonial_DisplayName;
			base.Description = Resources.Messages.SubmitTestimonial_Description;
		}
	}
}
