// Stand-in for the host CMS: image scaling and encoding with System.Drawing.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace Telerik.Web.Data
{
	public static class ImagesHelper
	{
		/// <summary>
		/// Draws the image at width x height; keepAspectRatio fits it inside that box instead.
		/// </summary>
		public static Image GenerateThumbnail(int width, int height, Image image, bool keepAspectRatio, bool highQuality)
		{
			if (keepAspectRatio)
			{
				double scale = System.Math.Min((double)width / image.Width, (double)height / image.Height);
				width = System.Math.Max(1, (int)(image.Width * scale));
				height = System.Math.Max(1, (int)(image.Height * scale));
			}
			Bitmap thumbnail = new Bitmap(width, height);
			using (Graphics graphics = Graphics.FromImage(thumbnail))
			{
				graphics.InterpolationMode = highQuality ? InterpolationMode.HighQualityBicubic : InterpolationMode.Default;
				graphics.DrawImage(image, 0, 0, width, height);
			}
			return thumbnail;
		}

		/// <summary>
		/// Encodes by content type: PNG, GIF or BMP, else JPEG.
		/// </summary>
		public static void SaveImageToStream(Image image, Stream stream, string contentType)
		{
			ImageFormat format;
			switch (contentType)
			{
				case "image/png": format = ImageFormat.Png; break;
				case "image/gif": format = ImageFormat.Gif; break;
				case "image/bmp": format = ImageFormat.Bmp; break;
				default: format = ImageFormat.Jpeg; break;
			}
			image.Save(stream, format);
		}
	}
}
