/*
 * Declares one read-write flag, ModerateNewTestimonials, that every testimonial provider
 * implementing it must expose.
 */
using System.Web.UI;
using Telerik.Framework.Configuration;
using Telerik.Framework.Providers;
using Telerik.Cms;
using Telerik.Cms.Engine;

namespace Telerik.Testimonials
{
    public interface ITestimonialProvider
    {
        bool ModerateNewTestimonials { get; set; }
    }
}
