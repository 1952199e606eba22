/*
 * Lists two admin display modes; BaseMode is the zero default value.
 */
using System.Web.UI;
using Telerik.Web;
using Telerik.Web.UI;
using Telerik.Framework;

namespace Telerik.Testimonials.WebControls.Admin
{
    public enum DisplayMode
    {
        BaseMode = 0,
        CommonSettings = 1
    }
}
