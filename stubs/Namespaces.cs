// Stand-in for the host CMS: namespaces that the module imports but calls nothing from.
namespace Telerik.Cms
{
	internal static class NamespaceHolder
	{
	}
}

namespace Telerik.Framework.Providers
{
	internal static class NamespaceHolder
	{
	}
}

namespace Telerik.Libraries.WebControls.Admin
{
	internal static class NamespaceHolder
	{
	}
}
