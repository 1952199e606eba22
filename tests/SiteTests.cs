/*
 * Drives the example site's pages over HTTP through the shared Site fixture: each test submits
 * testimonials through the Submit form, then reads the list, random and admin pages or changes
 * items through Edit.aspx. The small helpers build on one another: Submit fills the form, Edit
 * finds an item's id on the admin page and posts its editor back, and ListItem, Counts and
 * AdminList scrape parts of the returned HTML. Because other tests also add items, the tests
 * compare counts taken before and after their own submissions rather than fixed numbers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Telerik.Testimonials.Tests
{
	/// <summary>
	/// The pages, driven over HTTP on the example site. The site's store is shared, so each
	/// test names its own testimonials with a fresh token.
	/// </summary>
	public class SiteTests : IClassFixture<Site>
	{
		private readonly Site site;

		public SiteTests(Site site)
		{
			this.site = site;
		}

		private static string Token()
		{
			// Ten hex digits from a GUID, so a title holds no regex metacharacters and can go into
			// patterns unescaped.
			return Guid.NewGuid().ToString("N").Substring(0, 10);
		}

		/// <summary>
		/// Submits a testimonial titled title; its summary is "S-" + title and its content "C-" + title.
		/// </summary>
		private string Submit(string title, string companySite = "", byte[] picture = null)
		{
			// Keys are name suffixes resolved by Site.FieldName; an empty CompanySite is still
			// sent as an empty value, since only null leaves a field out.
			Dictionary<string, string> fields = new Dictionary<string, string>
			{
				{ "Name", "N-" + title }, { "Title", title }, { "Company", "Co-" + title }, { "CompanySite", companySite },
				{ "Summary", "S-" + title }, { "content", "C-" + title }, { "submitButton", "Submit" }
			};
			return site.Post("Submit.aspx", site.Get("Submit.aspx"), fields, null, picture);
		}

		/// <summary>
		/// The list page's block for the testimonial titled title, or null.
		/// </summary>
		private string ListItem(string page, string title)
		{
			// Skip(1) drops the text before the first block; each later piece runs up to the next
			// block, or to the page's end for the last one; the title is matched with a trailing
			// comma.
			return page.Split(new[] { "<div class=\"testimonial\">" }, StringSplitOptions.None).Skip(1).FirstOrDefault(item => item.Contains(title + ","));
		}

		private static int[] Counts(string admin)
		{
			// Numbers in page order: index 0 is all items, 1 those for review and 2 the published
			// ones, so a page showing (5), (2), (3) gives {5, 2, 3}.
			return Regex.Matches(admin, @"Count"">\((\d+)\)").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).ToArray();
		}

		private static string AdminList(string admin)
		{
			// Without RegexOptions.Singleline the dot skips line breaks, so the list must sit on
			// one line; otherwise this returns an empty string.
			return Regex.Match(admin, "<ul class=\"contentList\">.*?</ul>").Value;
		}

		private string Edit(string title, IDictionary<string, string> fields)
		{
			// The title goes into the pattern as it stands and must be a link's whole text on the
			// admin page.
			string id = Regex.Match(site.Get("Admin.aspx"), @"Edit.aspx\?id=([0-9a-f-]+)"">" + title + "<").Groups[1].Value;
			string page = site.Get("Edit.aspx?id=" + id);
			// Adds the Save click to the caller's dictionary, so the post acts as pressing Save.
			fields["save"] = "Save";
			site.Post("Edit.aspx?id=" + id, page, fields);
			// A fresh GET shows what was actually stored, not the postback's answer.
			return site.Get("Edit.aspx?id=" + id);
		}

		private string SetModeration(bool on)
		{
			string admin = site.Get("Admin.aspx");
			// The settings form appears only after the settingsLink postback, so its page is
			// needed before the form can be posted.
			string settings = site.Post("Admin.aspx", admin, new Dictionary<string, string>(), "settingsLink");
			// A null value removes the checkbox even when the page had it checked, which posts it
			// unchecked.
			return site.Post("Admin.aspx", settings, new Dictionary<string, string> { { "moderateNewTestimonials", on ? "on" : null }, { "saveBtn", "Save" } });
		}

		[Fact]
		public void ListShowsTheChosenViewMode()
		{
			string title = Token();
			Submit(title);

			string summary = ListItem(site.Get("Default.aspx?mode=Summary"), title);
			Assert.Contains("S-" + title, summary);
			Assert.DoesNotContain("C-" + title, summary);
			// No picture was submitted, so any img here would come from the mode's rendering.
			Assert.DoesNotContain("<img", summary);
			string content = ListItem(site.Get("Default.aspx?mode=Content"), title);
			Assert.DoesNotContain("S-" + title, content);
			Assert.Contains("C-" + title, content);
			string both = ListItem(site.Get("Default.aspx?mode=ContentAndSummary"), title);
			Assert.Contains("S-" + title, both);
			Assert.Contains("C-" + title, both);
		}

		[Fact]
		public void ListLinksTheCompanyOnlyForWebOrRelativeSites()
		{
			// Only the company site differs: a web URL and a relative path become links, while a
			// javascript: value must appear nowhere on the page.
			string web = Token(), relative = Token(), script = Token();
			Submit(web, "https://example.test/" + web);
			Submit(relative, "about/" + relative);
			Submit(script, "javascript:alert(1)");

			string page = site.Get("Default.aspx");
			Assert.Matches("<a [^>]*href=\"https://example.test/" + web + "\">Co-" + web + "</a>", ListItem(page, web));
			Assert.Matches("<a [^>]*href=\"[^\"]*about/" + relative + "\">Co-" + relative + "</a>", ListItem(page, relative));
			Assert.Contains("<span class=\"company\">Co-" + script + "</span>", ListItem(page, script));
			Assert.DoesNotContain("javascript:alert", page);
		}

		[Fact]
		public void RandomPageShowsOneVisibleTestimonialWithItsLinks()
		{
			Submit(Token());

			string page = site.Get("Random.aspx");
			// The summary actually shown, whichever visible item the page picked.
			string shown = Regex.Match(page, "summary\">\\s*(S-\\w+)").Groups[1].Value;
			Assert.Single(Regex.Matches(page, "<div class=\"testimonial\">"));
			// The picked item must also be on the list page, i.e. visible.
			Assert.Contains(shown, site.Get("Default.aspx"));
			Assert.Matches("hlMoreTestimonials\" href=\"/Default.aspx\"", page);
			Assert.Matches("hlSubmitTestimonial\" href=\"/Submit.aspx\"", page);
		}

		[Fact]
		public void SubmittedTestimonialShowsWithItsPictureResized()
		{
			string title = Token();
			// A 200 by 100 PNG; the expected 60 by 30 keeps its 2:1 ratio.
			string answer = Submit(title, "", ModuleTests.Png(200, 100));

			Assert.Contains("Thank you for your testimonial.", answer);
			Assert.DoesNotContain("submitButton", answer);
			string src = Regex.Match(ListItem(site.Get("Default.aspx"), title), "<img [^>]*src=\"([^\"]+)\"").Groups[1].Value;
			using (System.Drawing.Image picture = System.Drawing.Image.FromStream(new MemoryStream(site.GetBytes(src))))
			{
				Assert.Equal(60, picture.Width);
				Assert.Equal(30, picture.Height);
			}
			// The upload's temporary copy must be removed once the submission is saved.
			Assert.Empty(Directory.GetFiles(Path.Combine(site.SiteFolder, "App_Data", "Testimonials_Temp")));
		}

		[Fact]
		public void EmptyFormIsRefused()
		{
			// Total count before; a refused form must leave it unchanged.
			int all = Counts(site.Get("Admin.aspx"))[0];
			string answer = site.Post("Submit.aspx", site.Get("Submit.aspx"), new Dictionary<string, string> { { "submitButton", "Submit" } });

			Assert.Contains("Please enter your name.", answer);
			Assert.Contains("submitButton", answer);
			Assert.DoesNotContain("Thank you", answer);
			Assert.Equal(all, Counts(site.Get("Admin.aspx"))[0]);
		}

		[Fact]
		public void ModeratedTestimonialWaitsForReviewUntilPublished()
		{
			string title = Token();
			try
			{
				// Moderation is a site-wide setting, so finally turns it off again for the other
				// tests.
				SetModeration(true);
				string settings = site.Post("Admin.aspx", site.Get("Admin.aspx"), new Dictionary<string, string>(), "settingsLink");
				Assert.Matches("moderateNewTestimonials\" checked=\"checked\"", settings);
				int[] before = Counts(site.Get("Admin.aspx"));
				Submit(title);

				string admin = site.Get("Admin.aspx");
				// The new item raises the total and the review count but not the published one.
				Assert.Equal(new[] { before[0] + 1, before[1] + 1, before[2] }, Counts(admin));
				Assert.Null(ListItem(site.Get("Default.aspx"), title));
				Assert.Contains(">" + title + "</a> Hidden", AdminList(site.Post("Admin.aspx", admin, new Dictionary<string, string>(), "forReviewButton")));

				// Checking visible in the editor publishes the item.
				Edit(title, new Dictionary<string, string> { { "visible", "on" } });
				Assert.NotNull(ListItem(site.Get("Default.aspx"), title));
			}
			finally
			{
				SetModeration(false);
			}
			// Verifies that finally really cleared the setting.
			Assert.DoesNotMatch("moderateNewTestimonials\" checked", site.Post("Admin.aspx", site.Get("Admin.aspx"), new Dictionary<string, string>(), "settingsLink"));
		}

		[Fact]
		public void AdminCountsAndFiltersMatchTheItems()
		{
			string title = Token(), tag = "tag-" + title;
			int[] before = Counts(site.Get("Admin.aspx"));
			Submit(title);
			// Made visible and tagged, the item counts as published.
			Edit(title, new Dictionary<string, string> { { "visible", "on" }, { "newTag", tag } });

			string admin = site.Get("Admin.aspx");
			int[] counts = Counts(admin);
			Assert.Equal(new[] { before[0] + 1, before[1], before[2] + 1 }, counts);
			// Every item is either for review or published.
			Assert.Equal(counts[0], counts[1] + counts[2]);
			string review = site.Post("Admin.aspx", admin, new Dictionary<string, string>(), "forReviewButton");
			Assert.Equal(counts[1], Regex.Matches(AdminList(review), "</a> Hidden").Count);
			Assert.DoesNotContain("Visible", AdminList(review));
			string published = site.Post("Admin.aspx", review, new Dictionary<string, string>(), "publishedButton");
			Assert.Equal(counts[2], Regex.Matches(AdminList(published), "</a> Visible").Count);
			Assert.DoesNotContain("Hidden", AdminList(published));

			// The tag link's postback target is taken from the link whose text is the tag; Post
			// then matches it again through its own __doPostBack pattern.
			string tagTarget = Regex.Match(published, @"__doPostBack\(&#39;([^&]*)&#39;,&#39;&#39;\)"">" + tag + "<").Groups[1].Value;
			string tagged = site.Post("Admin.aspx", published, new Dictionary<string, string>(), tagTarget);
			Assert.Single(Regex.Matches(AdminList(tagged), "<li>"));
			Assert.Contains(">" + title + "</a>", AdminList(tagged));
			string all = site.Post("Admin.aspx", tagged, new Dictionary<string, string>(), "allButton");
			Assert.Equal(counts[0], Regex.Matches(AdminList(all), "<li>").Count);
		}

		[Fact]
		public void TagEditorListsAllTagsAndChecksTheItemsOwn()
		{
			string first = Token(), second = Token();
			Submit(first);
			Submit(second);
			// The b- tag belongs only to the second item, yet the first item's editor must still
			// list it, unchecked.
			Edit(second, new Dictionary<string, string> { { "newTag", "b-" + first } });
			string page = Edit(first, new Dictionary<string, string> { { "newTag", "a-" + first } });
			Assert.Matches("checked=\"checked\" value=\"a-" + first + "\"", page);
			Assert.Matches("name=\"[^\"]+\" value=\"b-" + first + "\"", page);

			// Finds a tag checkbox's name by its value, checked or not.
			Func<string, string> box = tag => Regex.Match(page, "name=\"([^\"]+)\" (?:checked=\"checked\" )?value=\"" + tag + "\"").Groups[1].Value;
			// Null unchecks a-, while sending b-'s value checks it.
			page = Edit(first, new Dictionary<string, string> { { box("a-" + first), null }, { box("b-" + first), "b-" + first } });
			Assert.DoesNotMatch("checked=\"checked\" value=\"a-" + first + "\"", page);
			Assert.Matches("checked=\"checked\" value=\"b-" + first + "\"", page);
		}
	}
}
