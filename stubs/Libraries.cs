// Stand-in for the host CMS: image libraries, their in-memory provider and the handler that serves their items.
using System;
using System.Collections.Generic;
using System.Web;
using Telerik.Cms.Engine;
using Telerik.Libraries.Data;

namespace Telerik.Libraries
{
	public interface ILibrary
	{
		string Name { get; set; }
		string TypeName { get; set; }
	}

	public class LibraryManager : ContentManager
	{
		public override string DefaultProvider
		{
			get { return Section.DefaultLibraryProvider; }
		}

		private List<ILibrary> Libraries
		{
			get { return ((LibraryProvider)Provider).Libraries; }
		}

		public ILibrary GetLibrary(string name)
		{
			return Libraries.Find(library => library.Name == name);
		}

		public ILibrary CreateLibrary()
		{
			return new Library();
		}

		public void SaveLibrary(ILibrary library)
		{
			if (!Libraries.Contains(library))
				Libraries.Add(library);
		}

		/// <summary>
		/// Stores the file as an item with the Url "~/{library}/{name}{extension}"; an item already
		/// there is replaced only when overwrite is set.
		/// </summary>
		public IContent UploadFile(byte[] data, string name, string extension, string mimeType, long size, ILibrary library, bool overwrite)
		{
			string url = "~/" + library.Name + "/" + name + extension;
			IContent item = ((LibraryProvider)Provider).Items.Find(content => content.Url == url);
			if (item == null)
				item = CreateContent(mimeType);
			else if (!overwrite)
				throw new InvalidOperationException(url + " already exists.");
			item.Url = url;
			item.MimeType = mimeType;
			item.Content = data;
			item.SetMetaData("Size", size);
			SaveContent(item);
			return item;
		}

		private class Library : ILibrary
		{
			public string Name { get; set; }
			public string TypeName { get; set; }
		}
	}

	/// <summary>
	/// Answers a library item's Url + Provider.ContentExtension with the item's bytes.
	/// </summary>
	public class LibraryItemHandler : IHttpHandler
	{
		public bool IsReusable
		{
			get { return true; }
		}

		public void ProcessRequest(HttpContext context)
		{
			LibraryManager manager = new LibraryManager();
			string path = context.Request.AppRelativeCurrentExecutionFilePath;
			string url = path.Substring(0, path.Length - manager.Provider.ContentExtension.Length);
			IContent item = ((LibraryProvider)manager.Provider).Items.Find(content => String.Equals(content.Url, url, StringComparison.OrdinalIgnoreCase));
			if (item == null)
				throw new HttpException(404, "Not found: " + path);
			context.Response.ContentType = item.MimeType;
			context.Response.BinaryWrite((byte[])item.Content);
		}
	}
}

namespace Telerik.Libraries.Data
{
	public class LibraryProvider : GenericContentProvider
	{
		internal readonly List<ILibrary> Libraries = new List<ILibrary>();
	}
}
