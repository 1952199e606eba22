using Telerik.Cms.Engine;

namespace Telerik.Testimonials
{
	/// <summary>
	/// The host's generic content provider for testimonials. The host makes one instance per
	/// application, so ModerateNewTestimonials holds for every manager.
	/// </summary>
	public class TestimonialsProvider : GenericContentProvider, ITestimonialProvider
	{
		private bool moderateNewTestimonials;

		public bool ModerateNewTestimonials
		{
			get
			{
				return moderateNewTestimonials;
			}
			set
			{
				moderateNewTestimonials = value;
			}
		}
	}
}
