/*
 * A ContentView subclass that lists testimonials or shows a single one, limited to items whose
 * Visible metadata is true. Before the base builds its children, CreateChildControls adds that
 * filter and, in single mode with random selection enabled, stores a randomly picked item id. For
 * each item, SetItemMetadata fills the base metadata and then, in turn, shows the content or
 * summary panels according to ViewMode, sets the picture from the library manager, and shows the
 * company name either as a link or as plain text. CreateSingleContent also points optional links
 * at the configured pages. SetPicture relies on the manager field that CreateManger fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Telerik.Web;
using Telerik.Framework.Web;
using Telerik.Web.UI;
using Telerik.Framework;
using Telerik.Cms;
using Telerik.Cms.Web.UI;
using Telerik.Cms.Engine;
using Telerik.Cms.Engine.WebControls;
using Telerik.Cms.Engine.ContentViewFiltering;
using Telerik.Testimonials;

namespace Telerik.Testimonials.WebControls
{
    /// <summary>
    /// Displays testimonials.
    /// </summary>
    public class TestimonialsView : ContentView
    {
        #region Public Properties

        /// <summary>
        /// Defaults to Summary through the initializer of viewMode.
        /// </summary>
        [Description("Define Testimonial View Mode.")]
        [Category("Behavior")]
        public TestimonialViewMode ViewMode
        {
            get
            {
                return this.viewMode;
            }
            set
            {
                this.viewMode = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether use random testimonial
        /// </summary>
        /// <value><c>True</c> if random; otherwise, <c>false</c>.</value>
        [Description("Gets or sets a value indicating whether use random testimonial")]
        [Category("Behavior")]
        public virtual bool UseRandomTestimonial
        {
            get
            {
                return this.useRandom;
            }
            set
            {
                this.useRandom = value;
            }
        }

        /// <summary>
        /// Gets or sets the path to the control template which is used to render the items.
        /// </summary>
        /// <value>The path to the control template.</value>
        public override string ItemListTemplatePath
        {
            get
            {
                // Uses its own view-state key and falls back to the testimonials item-list
                // template.
                object path = ViewState["TestimonialsItemListTemplatePath"];
                if (path != null)
                {
                    return (string)path;
                }
                return "~/Sitefinity/ControlTemplates/Testimonials/TestimonialsViewItemList.ascx";
            }
            set
            {
                ViewState["TestimonialsItemListTemplatePath"] = value;
            }
        }

        /// <summary>
        /// Path to control template
        /// </summary>
        public override string SingleItemTemplatePath
        {
            get
            {
                object path = ViewState["TestimonialsSingleItemTemplatePath"];
                if (path != null)
                {
                    return (string)path;
                }
                return "~/Sitefinity/ControlTemplates/Testimonials/TestimonialsSingleItem.ascx";
            }
            set
            {
                ViewState["TestimonialsSingleItemTemplatePath"] = value;
            }
        }

        public override string ProviderName
        {
            get
            {
                // A null or empty base value falls back to the testimonials default provider.
                if (String.IsNullOrEmpty(base.ProviderName))
                {
                    return TestimonialsManager.DefaultContentProvider;
                }
                return base.ProviderName;
            }
            set
            {
                base.ProviderName = value;
            }
        }

        /// <summary>
        /// Gets or sets the more testimonials page.
        /// </summary>
        /// <value>The more testimonials page.</value>
        [WebEditor("Telerik.Cms.Web.UI.UrlEditorWrapper, Telerik.Cms")]
        [Category("Explicit Links")]
        public string MoreTestimonialsPage
        {
            get
            {
                return this.moreTestimonialsPage;
            }
            set
            {
                this.moreTestimonialsPage = value;
            }
        }

        /// <summary>
        /// Gets or sets the submit new testimonial page.
        /// </summary>
        /// <value>The submit new testimonial page.</value>
        [WebEditor("Telerik.Cms.Web.UI.UrlEditorWrapper, Telerik.Cms")]
        [Category("Explicit Links")]
        public string SubmitTestimonialPage
        {
            get
            {
                return this.submitTestimonialPage;
            }
            set
            {
                this.submitTestimonialPage = value;
            }
        }

        #endregion

        #region Protected Methods

        protected override void CreateChildControls()
        {
            // The filter and the random id are both set before the base call, so they are already
            // in place when the base builds the view.
            filterBuilder = GetFilterBuilder();
            // Keeps only items whose boolean metadata field Visible equals true, joined to other
            // filters with And.
            filterBuilder.AddFilter(new MetaSearchInfo(MetaValueTypes.Bool, "Visible", true, SearchCondition.Equal, JoinType.And));
            itemId = GetRandomID();
            base.CreateChildControls();
        }

        /// <summary>
        /// Gets the default content provider
        /// </summary>
        /// <returns>A string representing provider name</returns>
        protected override string GetDefaultContentProvider()
        {
            return TestimonialsManager.DefaultContentProvider;
        }

        /// <summary>
        /// Gets a new instance of the specific <see cref="ContentManager"/>
        /// </summary>
        /// <param name="providerName">Name of the provider to use</param>
        /// <returns>A content manager</returns>
        protected override ContentManager CreateManger(string providerName)
        {
            // A typed reference is kept because SetPicture needs the manager's LManager, which the
            // base ContentManager type does not expose.
            this.testimonialsManager = new TestimonialsManager(providerName);
            return testimonialsManager;
        }

        /// <summary>
        /// Fills the content with name, title, author and so on.
        /// </summary>
        /// <param name="itemContainer">The item container.</param>
        /// <param name="contentItem">The content item.</param>
        protected override void SetItemMetadata(Control itemContainer, IContent contentItem)
        {
            // Base metadata is filled first; the three testimonial-specific steps follow and each
            // tolerates missing template controls.
            base.SetItemMetadata(itemContainer, contentItem);

            this.SetViewMode(itemContainer, contentItem);
            this.SetPicture(itemContainer, contentItem);
            this.SetCompanyInformation(itemContainer, contentItem);
        }

        /// <summary>
        /// Sets the view mode.
        /// </summary>
        /// <param name="itemContainer">The item container.</param>
        /// <param name="contentItem">The content item.</param>
        protected virtual void SetViewMode(Control itemContainer, IContent contentItem)
        {
            ITextControl contentContainer = itemContainer.FindControl("content") as ITextControl;
            ITextControl summaryContainer = itemContainer.FindControl("summary") as ITextControl;
            Panel contentPanel = itemContainer.FindControl("pnlContent") as Panel;
            Panel summaryPanel = itemContainer.FindControl("pnlSummary") as Panel;
            // Content shows only the content panel and Summary only the summary panel;
            // ContentAndSummary, or any other value such as 0, fills and shows both.
            switch (this.ViewMode)
            {
                case TestimonialViewMode.Content:
                    if (contentContainer != null)
                    {
                        contentContainer.Text = contentItem.Content.ToString();
                    }
                    this.SetPanelVisibility(summaryPanel, false);
                    this.SetPanelVisibility(contentPanel, true);
                    break;
                case TestimonialViewMode.Summary:
                    if (summaryContainer != null)
                    {
                        // The as cast yields null when the Summary metadata is missing or not a
                        // string, so the text is set to null.
                        summaryContainer.Text = contentItem.GetMetaData("Summary") as string;
                    }
                    this.SetPanelVisibility(summaryPanel, true);
                    this.SetPanelVisibility(contentPanel, false);
                    break;
                default:
                    if (contentContainer != null)
                    {
                        contentContainer.Text = contentItem.Content.ToString();
                    }
                    if (summaryContainer != null)
                    {
                        summaryContainer.Text = contentItem.GetMetaData("Summary") as string;
                    }
                    this.SetPanelVisibility(summaryPanel, true);
                    this.SetPanelVisibility(contentPanel, true);
                    break;
            }
        }

        private void SetPanelVisibility(Panel panel, bool visibility)
        {
            // A panel missing from the template is ignored.
            if (panel != null)
            {
                panel.Visible = visibility;
            }
        }

        /// <summary>
        /// Sets the picture.
        /// </summary>
        /// <param name="itemContainer">The item container.</param>
        /// <param name="contentItem">The content item.</param>
        protected virtual void SetPicture(Control itemContainer, IContent contentItem)
        {
            // The picture is hidden when PictureID is missing or empty or no library item is
            // found. Otherwise its URL is the item's Url followed by the provider's
            // ContentExtension, e.g. "/files/photo" plus ".ext" gives "/files/photo.ext".
            Image img = itemContainer.FindControl("testimonialPicture") as Image;
            if (img != null)
            {
                object obj = contentItem.GetMetaData("PictureID");
                if (obj != null)
                {
                    // This unboxing cast requires the metadata to be stored as a Guid; any other
                    // type throws InvalidCastException.
                    Guid imageId = (Guid)obj;
                    if (imageId != Guid.Empty)
                    {
                        IContent pictureContent = testimonialsManager.LManager.GetContent(imageId);
                        if (pictureContent != null)
                        {
                            img.ImageUrl = pictureContent.Url + testimonialsManager.LManager.Provider.ContentExtension;
                        }
                        else
                        {
                            img.Visible = false;
                        }
                    }
                    else
                    {
                        img.Visible = false;
                    }
                }
                else
                {
                    img.Visible = false;
                }
            }
        }

        /// <summary>
        /// Creates a ContentView control (s) for single item view mode.
        /// </summary>
        protected override void CreateSingleContent()
        {
            base.CreateSingleContent();

            HyperLink moreTestimonialsControl = this.SingleContainer.FindControl("hlMoreTestimonials") as HyperLink;
            // Each link is set only when the template has the control and a target page is
            // configured; ResolveUrl turns app-relative "~/" paths into client paths.
            if (moreTestimonialsControl != null && !string.IsNullOrEmpty(this.moreTestimonialsPage))
            {
                moreTestimonialsControl.NavigateUrl = this.ResolveUrl(this.MoreTestimonialsPage);
            }

            HyperLink submitTestimonialControl = this.SingleContainer.FindControl("hlSubmitTestimonial") as HyperLink;
            if (submitTestimonialControl != null && !string.IsNullOrEmpty(this.SubmitTestimonialPage))
            {
                submitTestimonialControl.NavigateUrl = this.ResolveUrl(this.submitTestimonialPage);
            }
        }

        /// <summary>
        /// Picks the linked or the plain company display. Only the chosen placeholder is made
        /// visible, and the other keeps whatever visibility the template gives it.
        /// </summary>
        protected virtual void SetCompanyInformation(Control itemContainer, IContent contentItem)
        {
            string companySite = contentItem.GetMetaData("CompanySite") as string;
            if (String.IsNullOrEmpty(companySite) || !IsLinkableUrl(companySite))
            {
                PlaceHolder companyPlaceholder = itemContainer.FindControl("companyNoLink") as PlaceHolder;
                if (companyPlaceholder != null)
                {
                    companyPlaceholder.Visible = true;
                }
                ITextControl companyContainer = itemContainer.FindControl("companyNoLinkName") as ITextControl;
                if (companyContainer != null)
                {
                    // The direct cast throws if the Company metadata is not a string; a missing
                    // value stays null.
                    companyContainer.Text = (string)contentItem.GetMetaData("Company");
                }
            }
            else
            {
                PlaceHolder companyPlaceholder = itemContainer.FindControl("companyLink") as PlaceHolder;
                if (companyPlaceholder != null)
                {
                    companyPlaceholder.Visible = true;
                }
                HtmlAnchor companyAnchor = itemContainer.FindControl("companySiteLink") as HtmlAnchor;
                if (companyAnchor != null)
                {
                    companyAnchor.HRef = companySite;
                }
                ITextControl companyContainer = itemContainer.FindControl("companyLinkName") as ITextControl;
                if (companyContainer != null)
                {
                    companyContainer.Text = (string)contentItem.GetMetaData("Company");
                }
            }
        }

        private static bool IsLinkableUrl(string url)
        {
            Uri uri;
            if (Uri.TryCreate(url.Trim(), UriKind.Absolute, out uri))
            {
                return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps;
            }
            return url.IndexOf(':') < 0;
        }

        /// <summary>
        /// Returns Guid.Empty unless the view is in Single mode, random selection is on and the
        /// data source has items.
        /// </summary>
        private Guid GetRandomID()
        {
            Guid id = Guid.Empty;
            if (this.BehaviorMode == BehaviorModes.Single && UseRandomTestimonial)
            {
                IList items = this.CreateDataSource();
                if (items.Count > 0)
                {
                    Random rnd = new Random();
                    // Next's upper bound is exclusive, so a count of 5 gives an index from 0 to 4.
                    id = ((IContent)items[rnd.Next(0, items.Count)]).ID;
                }

            }
            return id;
        }
        #endregion

        #region Private members
        private bool useRandom;
        private string moreTestimonialsPage;
        private string submitTestimonialPage;
        private TestimonialsManager testimonialsManager;
        private ContentFilterBuilder filterBuilder;

        /// <summary>
        /// Values start at 1, so an unset value of 0 matches no member and falls to the branch in
        /// SetViewMode that shows both panels.
        /// </summary>
        [Description("Define View Mode on testimonial item: Summary, Content or Both.")]
        [Category("Behavior")]
        public enum TestimonialViewMode
        {
            Summary = 1,
            Content = 2,
            ContentAndSummary = 3
        };

        private TestimonialViewMode viewMode = TestimonialViewMode.Summary;
        #endregion
    }

    /// <summary>
    /// Registers TestimonialsView in the toolbox, with its display name and description taken from
    /// the resource messages.
    /// </summary>
    public class TestimonialsViewToolboxItem : ToolboxItem
    {
        public TestimonialsViewToolboxItem()
            : base(typeof(TestimonialsView))
        {
            base.DisplayName = Resources.Messages.TestimonialsView_DisplayName;
            base.Description = Resources.Messages.TestimonialsView_Description;
        }
    }
}
