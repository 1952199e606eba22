using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

namespace Telerik.Testimonials.Tests
{
	/// <summary>
	/// The example site, started with example/run on a free loopback port, and a browser's part:
	/// GET a page, then post its form back with its hidden fields.
	/// </summary>
	public class Site : IDisposable
	{
		public static readonly string Root = FindRoot(AppDomain.CurrentDomain.BaseDirectory);
		private readonly Process server;
		private readonly HttpClient client = new HttpClient();
		public readonly int Port;

		public Site()
		{
			Port = FreePort();
			server = Process.Start(new ProcessStartInfo("bash", "example/run " + Port) { WorkingDirectory = Root, UseShellExecute = false });
			client.BaseAddress = new Uri("http://127.0.0.1:" + Port + "/");
			client.Timeout = TimeSpan.FromMinutes(3);
			for (DateTime end = DateTime.Now.AddMinutes(5); ; Thread.Sleep(1000))
			{
				try
				{
					if (client.GetAsync("Default.aspx").Result.StatusCode == HttpStatusCode.OK)
						break;
				}
				catch (AggregateException) when (DateTime.Now < end)
				{
				}
				Assert.False(server.HasExited, "example/run stopped");
			}
		}

		public string SiteFolder
		{
			get { return Path.Combine(Root, "example", "site", Port.ToString()); }
		}

		public string Get(string path)
		{
			return client.GetStringAsync(path).Result;
		}

		public byte[] GetBytes(string path)
		{
			return client.GetByteArrayAsync(path).Result;
		}

		/// <summary>
		/// Posts the page's form back as a browser does (its hidden fields and checked boxes), with
		/// the given fields by the end of their names (a null value leaves the field out), a
		/// LinkButton's postback when target is set, and a PNG for the field "picture" when given.
		/// </summary>
		public string Post(string path, string page, IDictionary<string, string> fields, string target = null, byte[] picture = null)
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			foreach (Match hidden in Regex.Matches(page, "<input type=\"hidden\" name=\"([^\"]+)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
				values[hidden.Groups[1].Value] = WebUtility.HtmlDecode(hidden.Groups[2].Value);
			foreach (Match box in Regex.Matches(page, "type=\"checkbox\" name=\"([^\"]+)\" checked=\"checked\"(?: value=\"([^\"]*)\")?"))
				values[box.Groups[1].Value] = box.Groups[2].Success ? box.Groups[2].Value : "on";
			if (target != null)
				values["__EVENTTARGET"] = Regex.Match(page, @"__doPostBack\(&#39;([^&]*" + Regex.Escape(target) + ")&#39;").Groups[1].Value;
			foreach (KeyValuePair<string, string> field in fields)
				values[FieldName(page, field.Key)] = field.Value;

			MultipartFormDataContent form = new MultipartFormDataContent();
			foreach (KeyValuePair<string, string> value in values.Where(value => value.Value != null))
				form.Add(new StringContent(value.Value), value.Key);
			if (picture != null)
			{
				ByteArrayContent file = new ByteArrayContent(picture);
				file.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("image/png");
				form.Add(file, FieldName(page, "picture"), "picture.png");
			}
			HttpResponseMessage response = client.PostAsync(path, form).Result;
			Assert.Equal(HttpStatusCode.OK, response.StatusCode);
			return response.Content.ReadAsStringAsync().Result;
		}

		private static string FieldName(string page, string suffix)
		{
			Match name = Regex.Match(page, "name=\"([^\"]*\\$" + Regex.Escape(suffix) + "|" + Regex.Escape(suffix) + ")\"");
			Assert.True(name.Success, "no field " + suffix);
			return name.Groups[1].Value;
		}

		public void Dispose()
		{
			// example/run stops both servers on TERM.
			Process.Start("kill", "-TERM " + server.Id).WaitForExit();
			server.WaitForExit(10000);
			client.Dispose();
		}

		private static int FreePort()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		private static string FindRoot(string folder)
		{
			while (!File.Exists(Path.Combine(folder, "example", "run")))
				folder = Path.GetDirectoryName(folder);
			return folder;
		}
	}
}
