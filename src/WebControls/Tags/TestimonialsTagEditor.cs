/*
 * A composite tag editor that shows every existing tag in a list control loaded from a template
 * and tracks which of them are checked for one content item. CreateChildControls builds the
 * container from the template. It keeps tags restored from control state or loads the stored tags
 * for ContentId, then binds all known tags and checks the matching ones. The selection handler
 * rebuilds the tags list from the checked items, and SaveTags passes that list to the manager.
 * Provider name, tags and content id survive postbacks through control state, which OnInit
 * registers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Framework.Web;
using Telerik.Cms;
using Telerik.Cms.Engine;
using Telerik.Cms.Engine.WebControls.Tags;
using Telerik.Cms.Web.UI;
using Telerik.Testimonials;
using Telerik.Web.UI;

namespace Telerik.Testimonials.WebControls.Tags
{
    public class TestimonialsTagEditor : CompositeControl, ITagEditor
    {
        #region Public properties

        /// <summary>
        /// Template that adds no controls; it is only the type argument given to
        /// ControlUtils.GetTemplate by ControlTemplate.
        /// </summary>
        public class DefaultTemplate : ITemplate
        {
            public void InstantiateIn(Control container)
            {
            }
        }

        /// <summary>
        /// The path is kept in view state and falls back to the built-in template path when none
        /// was set.
        /// </summary>
        public string ControlTemplatePath
        {
            get
            {
                object path = this.ViewState["ControlTemplatePath"];
                if (path != null)
                {
                    return (string)path;
                }
                return "~/Sitefinity/Admin/ControlTemplates/Testimonials/TestimonialsTagEditor.ascx";
            }
            set
            {
                ViewState["ControlTemplatePath"] = value;
            }
        }

        /// <summary>
        /// Gets or sets the control template.
        /// </summary>
        /// <value>The control template.</value>
        public ITemplate ControlTemplate
        {
            get
            {
                if (template == null)
                {
                    // The template is resolved on first access and cached, so changing
                    // ControlTemplatePath afterwards has no effect on an already loaded template.
                    template = ControlUtils.GetTemplate<DefaultTemplate>(this.ControlTemplatePath);
                }

                return this.template;
            }
            set
            {
                this.template = value;
            }
        }

        /// <summary>
        /// Gets the manager.
        /// </summary>
        /// <value>The manager.</value>
        protected virtual TestimonialsManager Manager
        {
            get
            {
                // A new manager is built when none exists or when the cached one uses a provider
                // other than ProviderName, so a changed provider name takes effect on the next
                // access.
                if (manager == null || this.manager.Provider.Name != this.ProviderName)
                {
                    this.manager = new TestimonialsManager(this.ProviderName);
                }

                return this.manager;
            }
        }

        /// <summary>
        /// Left empty so the control writes no wrapping element of its own and only its child
        /// controls render.
        /// </summary>
        public override void RenderBeginTag(HtmlTextWriter writer)
        {
        }

        public override void RenderEndTag(HtmlTextWriter writer)
        {
        }
        #endregion

        #region Lifecycle persistence methods

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (this.Page != null)
            {
                // Without this registration SaveControlState and LoadControlState are not called,
                // and the tags and ids would be lost on postback.
                this.Page.RegisterRequiresControlState(this);
            }
        }

        protected override object SaveControlState()
        {
            // The array order must match the indexes read in LoadControlState: 0 provider name, 1
            // tags, 2 content id.
            return new object[] { providerName, tags, contentId };
        }

        protected override void LoadControlState(object savedState)
        {
            if (savedState != null)
            {
                object[] stateArray = (object[])savedState;
                this.providerName = (string)stateArray[0];
                this.tags = (List<string>)stateArray[1];
                this.contentId = (Guid)stateArray[2];
            }
        }
        #endregion

        #region Control logic and rendering

        protected override void CreateChildControls()
        {
            this.container = new TestimonialsTagEditorContainer(this);
            // The template must be instantiated before TagsList is read, because TagsList looks up
            // a control inside the container.
            this.ControlTemplate.InstantiateIn(container);
            // Tags restored from control state are kept. Otherwise, when contentId is set, the
            // stored tags are loaded.
            if (tags == null)
            {
                tags = new List<string>();
                if (contentId != Guid.Empty)
                {
                    IList storedTags = this.Manager.GetTags(contentId);
                    foreach (ITag tag in storedTags)
                    {
                        tags.Add(tag.TagName);
                    }
                }
            }

            // Items are bound before SetSelectedItems runs, since selection can only be applied to
            // items that already exist.
            BindList(container.TagsList);
            // The handler casts the sender to CheckBoxOrderList, so the template's tagsList
            // control must be of that type.
            container.TagsList.SelectedIndexChanged += new EventHandler(TagsList_SelectedIndexChanged);
            this.SetSelectedItems(container.TagsList, tags);
            this.Controls.Add(this.container);
        }

        private void TagsList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Replaces the tags wholesale with the text of the checked items, e.g. items A, B, C
            // with A and C checked give [A, C].
            CheckBoxOrderList list = (CheckBoxOrderList)sender;
            tags.Clear();
            foreach (ListItem li in list.Items)
            {
                if (li.Selected)
                {
                    tags.Add(li.Text);
                }
            }
        }

        /// <summary>
        /// Gets the existing tags and binds them to the list.
        /// </summary>
        /// <param name="list">The list.</param>
        private void BindList(ListControl list)
        {
            // Text and value are both the tag name, so the selection code can match on item text
            // alone.
            list.DataSource = this.Manager.GetTags(string.Empty, "TagName", true);
            list.DataTextField = "TagName";
            list.DataValueField = "TagName";
            list.DataBind();
        }

        private void SetSelectedItems(ListControl list, List<string> tags)
        {
            // Clearing first means that only items whose text is in tags end up selected. Tags
            // with no matching item are ignored, and matching is exact and case-sensitive.
            list.ClearSelection();
            foreach (ListItem li in list.Items)
            {
                if (tags.Contains(li.Text))
                {
                    li.Selected = true;
                }
            }
        }

        #endregion

        #region ITagEditor Members

        public string ProviderName
        {
            get
            {
                return this.providerName;
            }
            set
            {
                this.providerName = value;
            }
        }

        public Guid ContentId
        {
            get
            {
                return this.contentId;
            }
            set
            {
                this.contentId = value;
            }
        }

        /// <summary>
        /// The tags are saved under the id passed in, which can differ from the ContentId property.
        /// </summary>
        public void SaveTags(Guid contentId)
        {
            this.Manager.SaveTags(contentId, tags);
        }

        #endregion

        #region Private fields
        private TestimonialsManager manager;
        private string providerName;
        private Guid contentId;
        private TestimonialsTagEditorContainer container;
        private ITemplate template;
        #endregion

        #region Control state fields
        /// <summary>
        /// Null means the tags have not been loaded yet, which is how CreateChildControls tells
        /// fresh state from state restored on postback.
        /// </summary>
        private List<string> tags;
        #endregion

        #region Container

        /// <summary>
        /// Holds the controls created from the editor's template and gives typed, cached access to
        /// them.
        /// </summary>
        public class TestimonialsTagEditorContainer : GenericContainer<TestimonialsTagEditor>
        {
            #region Fields

            private ListControl tagsList;
            private bool optionalLoaded;
            #endregion

            #region Construction

            public TestimonialsTagEditorContainer(TestimonialsTagEditor owner)
                : base(owner, true)
            {
            }
            #endregion

            #region Public Properties

            public ListControl TagsList
            {
                get
                {
                    if (this.tagsList == null)
                    {
                        // The template must contain a ListControl with the ID tagsList; the lookup
                        // result is cached after the first call.
                        this.tagsList = this.FindRequiredControl<ListControl>("tagsList");
                    }
                    return this.tagsList;
                }
            }
            #endregion

            #region Lazy Controls initialize

            public void LoadOptional()
            {
                // Only the first call changes the flag; later calls do nothing.
                if (!optionalLoaded)
                {
                    optionalLoaded = true;
                }
            }
            #endregion
        }

        #endregion
    }
}
