/*
 * Exercises the testimonials module against the stub host: module texts, configuration defaults,
 * provider sharing between managers, image upload and resizing, the view's summary handling and
 * the tag editor's postback state. Png and SizeOf build and measure test images. The nested View
 * and TagEditor subclasses expose protected members to the tests. Managers share one provider per
 * application, so one test resets moderation in a finally block, and uploads use fresh GUID names
 * so no stored Url is hit twice.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Cms.Engine;
using Telerik.Libraries;
using Telerik.Testimonials.Configuration;
using Telerik.Testimonials.WebControls;
using Telerik.Testimonials.WebControls.Admin;
using Telerik.Testimonials.WebControls.Tags;
using Telerik.Web.UI;
using Xunit;
using Image = System.Drawing.Image;

namespace Telerik.Testimonials.Tests
{
	public class ModuleTests
	{
		/// <summary>
		/// Encodes a blank bitmap of the given size as PNG bytes, for the upload and resize tests.
		/// </summary>
		internal static byte[] Png(int width, int height)
		{
			using (Bitmap bitmap = new Bitmap(width, height))
			using (MemoryStream stream = new MemoryStream())
			{
				bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
				return stream.ToArray();
			}
		}

		/// <summary>
		/// Decodes the bytes only to read their pixel size.
		/// </summary>
		private static Size SizeOf(byte[] image)
		{
			using (Image decoded = Image.FromStream(new MemoryStream(image)))
				return decoded.Size;
		}

		/// <summary>
		/// Exposes the protected SetViewMode, so a test can fill a container for an item without a
		/// page.
		/// </summary>
		private class View : TestimonialsView
		{
			public void Fill(Control container, IContent item)
			{
				SetViewMode(container, item);
			}
		}

		/// <summary>
		/// Simulates a postback: it restores control state, builds the children from it, and
		/// returns the state that would be saved next, showing what survives a round trip.
		/// </summary>
		private class TagEditor : TestimonialsTagEditor
		{
			public object Postback(object controlState)
			{
				LoadControlState(controlState);
				EnsureChildControls();
				return SaveControlState();
			}
		}

		[Fact]
		public void ModuleGivesItsTextsToolboxItemsAndControlPanel()
		{
			TestimonialsModule module = new TestimonialsModule();

			Assert.Equal("Testimonials", module.Name);
			Assert.Equal("Testimonials", module.Title);
			Assert.StartsWith("Testimonials - allows your visitors", module.Description);
			// Order matters: the view comes first and the submit form second, which is why
			// Controls[1] is checked for the form's description below.
			Assert.Equal(new[] { typeof(TestimonialsView), typeof(SubmitTestimonial) }, module.Controls.Select(item => item.ControlType));
			Assert.Equal(new[] { "Testimonials", "Testimonial submit form" }, module.Controls.Select(item => item.DisplayName));
			Assert.Equal("Use this web control to add a \"submit a testimonial\" page", module.Controls[1].Description);
			Assert.IsType<ControlPanel>(module.CreateControlPanel(null));
		}

		[Fact]
		public void ConfigurationNamesTheProviderAndFallsBackToDefaults()
		{
			// Single() also requires exactly one configured generic content provider element.
			GenericContentElement element = ConfigHelper.Handler.GenericContentProviders.Cast<GenericContentElement>().Single();

			Assert.Equal("Testimonials", ConfigHelper.Handler.DefaultContentProvider);
			Assert.Equal("~/App_Data/Testimonials_Temp/", ConfigHelper.Handler.TempFolder);
			Assert.Equal("Testimonials", element.ProviderName);
			Assert.Equal(60, element.DefaultThumbnailWidth);
			Assert.Equal(150, element.DefaultThumbnailHeight);
		}

		[Fact]
		public void ManagersShareTheConfiguredProviderAndItsModeration()
		{
			TestimonialsManager byDefault = new TestimonialsManager();
			TestimonialsManager byName = new TestimonialsManager("Testimonials");
			IContent item = byDefault.CreateContent("text/plain");
			byDefault.SaveContent(item);
			try
			{
				// Set through one manager and read through two others, which passes only if all
				// three resolve to the same provider instance.
				byDefault.ModerateNewTestimonials = true;
				Assert.True(byName.ModerateNewTestimonials);
				Assert.True(new TestimonialsManager(string.Empty).ModerateNewTestimonials);
				Assert.Same(item, byName.GetContent(item.ID));
			}
			finally
			{
				// The provider outlives the test, so moderation is reset here or it would leak
				// into other tests.
				byName.ModerateNewTestimonials = false;
			}
		}

		[Fact]
		public void UploadImageMakesTheTestimonialsLibraryOnFirstUse()
		{
			TestimonialsManager manager = new TestimonialsManager();
			byte[] picture = Png(10, 10);
			// This first upload makes the Testimonials library; it uses the Stream overload, and
			// the byte-array overload is used below.
			Guid id = manager.UploadImage(Guid.NewGuid().ToString(), new MemoryStream(picture), ".png", "image/png", false);

			ILibrary library = manager.LManager.GetLibrary("Testimonials");
			Assert.Equal("Image", library.TypeName);
			Assert.Equal(picture, (byte[])manager.LManager.GetContent(id).Content);
			// A separate LibraryManager on the default library provider finds the byte-array
			// upload too.
			Assert.Equal(picture, (byte[])new LibraryManager().GetContent(manager.UploadImage(Guid.NewGuid().ToString(), picture, ".png", "image/png", false)).Content);
			// The second upload reused the existing library instead of making another.
			Assert.Same(library, manager.LManager.GetLibrary("Testimonials"));
		}

		[Fact]
		public void AutoResizeImageScalesToTheWidthAndReturnsOnlyTheImage()
		{
			// 200x100 scaled to width 60 keeps the 2:1 ratio, giving 60x30.
			byte[] resized = TestimonialsManager.AutoResizeImage(60, "image/png", new MemoryStream(Png(200, 100)));
			Assert.Equal(new Size(60, 30), SizeOf(resized));
			// A PNG ends with its IEND chunk; nothing may follow it.
			Assert.Equal(new byte[] { 0x49, 0x45, 0x4E, 0x44, 0xAE, 0x42, 0x60, 0x82 }, resized.Skip(resized.Length - 8));

			// An image already narrower than 60 keeps its 40x20 size instead of being enlarged.
			Assert.Equal(new Size(40, 20), SizeOf(TestimonialsManager.AutoResizeImage(60, "image/png", new MemoryStream(Png(40, 20)))));
		}

		[Fact]
		public void AutoResizeImageResizesAStoredLibraryItemInPlace()
		{
			TestimonialsManager manager = new TestimonialsManager();
			Guid id = manager.UploadImage(Guid.NewGuid().ToString(), Png(300, 150), ".png", "image/png", false);

			// 300x150 becomes 60x30 and is written back to the same library item; the last-byte
			// check mirrors the end-of-PNG check above.
			TestimonialsManager.AutoResizeImage(60, id, manager.LManager);
			byte[] stored = (byte[])manager.LManager.GetContent(id).Content;
			Assert.Equal(new Size(60, 30), SizeOf(stored));
			Assert.Equal(0x82, stored[stored.Length - 1]);
		}

		[Fact]
		public void ViewShowsAnItemSavedWithoutSummary()
		{
			// The item has content but no Summary metadata; both modes that show a summary must
			// then set the label to empty text.
			IContent item = new ContentItem(Guid.NewGuid());
			item.Content = "Very good";
			foreach (TestimonialsView.TestimonialViewMode mode in new[] { TestimonialsView.TestimonialViewMode.Summary, TestimonialsView.TestimonialViewMode.ContentAndSummary })
			{
				// A RepeaterItem stands in as the item container, holding only the "summary"
				// label.
				RepeaterItem container = new RepeaterItem(0, ListItemType.Item);
				container.Controls.Add(new Label { ID = "summary" });
				new View { ViewMode = mode }.Fill(container, item);
				Assert.Equal(string.Empty, ((Label)container.FindControl("summary")).Text);
			}
		}

		[Fact]
		public void TagEditorKeepsTheTagsRestoredOnPostback()
		{
			Guid id = Guid.NewGuid();
			// Stored tags for the item, matching what the simulated postback state selects.
			new TestimonialsManager().SaveTags(id, new[] { "alpha" });
			TagEditor editor = new TagEditor { ContentId = id };
			// The editor's template is a single CheckBoxOrderList named tagsList.
			editor.ControlTemplate = new CompiledTemplateBuilder(container => container.Controls.Add(new CheckBoxOrderList { ID = "tagsList" }));

			// The incoming state carries a tag list as its second entry and the content id as its
			// third; the list must come back unchanged after the rebuild.
			object[] state = (object[])editor.Postback(new object[] { null, new List<string> { "alpha" }, id });
			Assert.Equal(new[] { "alpha" }, (List<string>)state[1]);
		}
	}
}
