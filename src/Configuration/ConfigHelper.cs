using System.Configuration;
using System.Web;
using System.Web.Caching;

namespace Telerik.Testimonials.Configuration
{
    /// <summary>
    /// Helper used for getting configuration information
    /// </summary>
    public class ConfigHelper
    {
        /// <summary>
        /// The section is read once, when the type is first touched, and shared by every caller;
        /// edits to the configuration file after that are not picked up.
        /// </summary>
        private static SectionHandler handler = (SectionHandler)ConfigurationManager.GetSection("telerik/testimonials");

        /// <summary>
        /// section handler helper
        /// </summary>
        public static SectionHandler Handler
        {
            get
            {
                return handler;
            }
        }
    }
}
