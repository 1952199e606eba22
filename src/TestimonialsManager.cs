/*
 * Extends the CMS ContentManager for testimonials. It takes its default provider name from the
 * testimonials configuration section and casts the resolved provider to ITestimonialProvider,
 * which lets it read and write the moderation flag. Images are stored through a lazily created
 * LibraryManager in a library named "Testimonials", which is created as an image library the first
 * time an upload needs it. The static AutoResizeImage overloads shrink an image to a given width
 * and keep its aspect ratio, working either from a stream or in place on library content.
 */
using System;
using System.IO;
using System.Drawing;
using Telerik.Cms.Engine;
using Telerik.Libraries;
using Telerik.Web.Data;

namespace Telerik.Testimonials
{
	public class TestimonialsManager : ContentManager
	{
		private ITestimonialProvider testimonialProvider;
		private LibraryManager libManager;

		public TestimonialsManager()
		{
			// The cast throws InvalidCastException if the resolved provider does not implement
			// ITestimonialProvider.
			testimonialProvider = (ITestimonialProvider)Provider;
		}

        public TestimonialsManager(string providerName)
			: base(providerName)
		{
			testimonialProvider = (ITestimonialProvider)Provider;
		}

		public virtual LibraryManager LManager
		{
			get
			{
				// Created on first access and reused for the lifetime of this manager.
				if (libManager == null)
					libManager = new LibraryManager();
				return libManager;
			}
		}
		override public string DefaultProvider
		{
			get
			{
				return Testimonials.Configuration.ConfigHelper.Handler.DefaultContentProvider;
			}
		}

		public static string DefaultContentProvider
		{
			get
			{
				return Testimonials.Configuration.ConfigHelper.Handler.DefaultContentProvider;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether new testimonials need to be marked as visible after post.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if moderate new testimonials; otherwise, <c>false</c>.
		/// </value>
		public bool ModerateNewTestimonials
		{
			get
			{
				return testimonialProvider.ModerateNewTestimonials;
			}
			set
			{
				testimonialProvider.ModerateNewTestimonials = value;
			}
		}

		/// <summary>
		/// Looks the library up by name and creates and saves it only when it is missing, so
		/// repeated uploads all land in the same library.
		/// </summary>
		private ILibrary EnsureLibraryForModule()
		{
			ILibrary library = LManager.GetLibrary("Testimonials");
			if (library == null)
			{
				library = LManager.CreateLibrary();
				library.Name = "Testimonials";
				library.TypeName = "Image";
				LManager.SaveLibrary(library);
			}
			return library;
		}

		public Guid UploadImage(string imageName, byte[] buffer, string fileExtension, string mimeType, bool overwrite)
		{
			ILibrary library = EnsureLibraryForModule();

			return LManager.UploadFile(buffer, imageName, fileExtension, mimeType, buffer.Length, library, overwrite).ID;
		}

		/// <summary>
		/// Copies the stream one byte at a time into a buffer sized by fs.Length, so the stream
		/// must report its Length; any bytes not read stay zero in the buffer.
		/// </summary>
		public Guid UploadImage(string imageName, Stream fs, string fileExtension, string mimeType, bool overwrite)
		{
			byte[] buffer = new byte[fs.Length];
			long counter = 0;
			int b;
			while ((b = fs.ReadByte()) != -1)
			{
				buffer[counter++] = (byte)b;
			}

			return UploadImage(imageName, buffer, fileExtension, mimeType, overwrite);
		}

		public static byte[] AutoResizeImage(int width, string contentType, Stream inputStream)
		{
			Image image = Image.FromStream(inputStream);
			// Height follows the aspect ratio using integer division: a 600x400 image asked for
			// width 150 gives 150*400/600 = 100. An image no wider than width is kept at its
			// original size.
			int height = width * image.Height / image.Width;
			if (image.Width > width)
			{
				Image thumbnail = ImagesHelper.GenerateThumbnail(width, height, image, true, true);
				image.Dispose();
				image = thumbnail;
			}

			MemoryStream outStream = new MemoryStream();

			// Re-encodes with the given content type whether or not the image was resized, then
			// disposes it before returning the bytes.
			ImagesHelper.SaveImageToStream(image, outStream, contentType);
			image.Dispose();

			return outStream.ToArray();
		}

		/// <summary>
		/// Loads the library item, resizes its stored bytes and saves them back, which overwrites
		/// the original image.
		/// </summary>
		public static void AutoResizeImage(int width, Guid pictureId, LibraryManager libraryManager)
		{
			IContent imageContent = libraryManager.GetContent(pictureId);

			// update the image
			imageContent.Content = AutoResizeImage(width, imageContent.MimeType, new MemoryStream((byte[])imageContent.Content));

			libraryManager.SaveContent(imageContent);
		}
	}
}
