/*
 * Describes one entry in the generic content provider list of the testimonials configuration
 * section. Each property reads and writes a named attribute through the ConfigurationElement
 * indexer, so a value comes from the configuration file or, when the attribute is absent, from the
 * DefaultValue declared on it. GenericContentSettingsCollection keys these elements by
 * ProviderName, and SectionHandler exposes them as GenericContentProviders. The string given to
 * ConfigurationProperty and the indexer key must stay identical for each property, or reads and
 * writes will target a different attribute from the declared one.
 */
using System.Linq;
using System.Web;
using System.Configuration;
using Telerik.Cms.Engine;

namespace Telerik.Testimonials.Configuration
{
    public class GenericContentElement : ConfigurationElement
    {
        /// <summary>
        /// Parameterless constructor called by the collection's CreateNewElement() when the
        /// configuration system builds an element from the file; the attribute values are filled in
        /// afterwards.
        /// </summary>
        public GenericContentElement()
        { }

        /// <summary>
        /// Called by the collection's CreateNewElement(string elementName), which passes the
        /// element name in as the provider name.
        /// </summary>
        public GenericContentElement(string providerName)
        {
            ProviderName = providerName;
        }

        /// <summary>
        /// Required, and also the key that GenericContentSettingsCollection uses to index the
        /// element, so each entry needs its own distinct name.
        /// </summary>
        [ConfigurationProperty("providerName", DefaultValue = "", IsRequired = true)]
        public string ProviderName
        {
            get
            {
                return (string)base["providerName"];
            }
            set
            {
                base["providerName"] = value;
            }
        }

        /// <summary>
        /// Required attribute naming the content field that holds the publication date.
        /// </summary>
        [ConfigurationProperty("publicationDateField", DefaultValue = "Publication_Date", IsRequired = true)]
        public string PublicationDateField
        {
            get
            {
                return (string)base["publicationDateField"];
            }
            set
            {
                base["publicationDateField"] = value;
            }
        }

        /// <summary>
        /// The configuration system converts the attribute text into the UrlCacheMode enum; without
        /// the attribute the value is UrlCacheMode.All.
        /// </summary>
        [ConfigurationProperty("urlCacheMode", DefaultValue = UrlCacheMode.All, IsRequired = false)]
        public UrlCacheMode UrlCacheMode
        {
            get
            {
                return (UrlCacheMode)base["urlCacheMode"];
            }
            set
            {
                base["urlCacheMode"] = value;
            }
        }

        /// <summary>
        /// Optional flag that defaults to true when the attribute is left out.
        /// </summary>
        [ConfigurationProperty("generateThumbsOnUpload", DefaultValue = true, IsRequired = false)]
        public bool GenerateThumbsOnUpload
        {
            get
            {
                return (bool)base["generateThumbsOnUpload"];
            }
            set
            {
                base["generateThumbsOnUpload"] = value;
            }
        }

        /// <summary>
        /// Thumbnail width, 150 unless configured; the cast on read works because the property is
        /// declared as int, so the stored value is always an int.
        /// </summary>
        [ConfigurationProperty("defaultThumbnailWidth", DefaultValue = 150, IsRequired = false)]
        public int DefaultThumbnailWidth
        {
            get
            {
                return (int)base["defaultThumbnailWidth"];
            }
            set
            {
                base["defaultThumbnailWidth"] = value;
            }
        }

        /// <summary>
        /// Thumbnail height, 150 unless configured; it is set independently of the width.
        /// </summary>
        [ConfigurationProperty("defaultThumbnailHeight", DefaultValue = 150, IsRequired = false)]
        public int DefaultThumbnailHeight
        {
            get
            {
                return (int)base["defaultThumbnailHeight"];
            }
            set
            {
                base["defaultThumbnailHeight"] = value;
            }
        }

        /// <summary>
        /// The template properties from here on hold application-relative (~/) .ascx paths that
        /// serve as defaults when the attribute is absent; the gallery attribute names start with
        /// an upper-case letter, and configuration files must use that exact spelling.
        /// </summary>
        [ConfigurationProperty("GallerySimpleListTemplate", DefaultValue = "~/Sitefinity/ControlTemplates/Libraries/GallerySimpleListTemplate.ascx", IsRequired = false)]
        public string GallerySimpleListTemplate
        {
            get
            {
                return (string)base["GallerySimpleListTemplate"];
            }
            set
            {
                base["GallerySimpleListTemplate"] = value;
            }
        }

        [ConfigurationProperty("GalleryOnePerPageListTemplate", DefaultValue = "~/Sitefinity/ControlTemplates/Libraries/GalleryOnePerPageListTemplate.ascx", IsRequired = false)]
        public string GalleryOnePerPageListTemplate
        {
            get
            {
                return (string)base["GalleryOnePerPageListTemplate"];
            }
            set
            {
                base["GalleryOnePerPageListTemplate"] = value;
            }
        }

        [ConfigurationProperty("GalleryListViewTemplate", DefaultValue = "~/Sitefinity/ControlTemplates/Libraries/GalleryListViewTemplate.ascx", IsRequired = false)]
        public string GalleryListViewTemplate
        {
            get
            {
                return (string)base["GalleryListViewTemplate"];
            }
            set
            {
                base["GalleryListViewTemplate"] = value;
            }
        }

        [ConfigurationProperty("GalleryListViewItemTemplate", DefaultValue = "~/Sitefinity/ControlTemplates/Libraries/GalleryListViewItemTemplate.ascx", IsRequired = false)]
        public string GalleryListViewItemTemplate
        {
            get
            {
                return (string)base["GalleryListViewItemTemplate"];
            }
            set
            {
                base["GalleryListViewItemTemplate"] = value;
            }
        }

        [ConfigurationProperty("GalleryLightboxListTemplate", DefaultValue = "~/Sitefinity/ControlTemplates/Libraries/GalleryLightboxListTemplate.ascx", IsRequired = false)]
        public string GalleryLightboxListTemplate
        {
            get
            {
                return (string)base["GalleryLightboxListTemplate"];
            }
            set
            {
                base["GalleryLightboxListTemplate"] = value;
            }
        }

        [ConfigurationProperty("GalleryLightboxItemTemplate", DefaultValue = "~/Sitefinity/ControlTemplates/Libraries/GalleryLightboxItemTemplate.ascx", IsRequired = false)]
        public string GalleryLightboxItemTemplate
        {
            get
            {
                return (string)base["GalleryLightboxItemTemplate"];
            }
            set
            {
                base["GalleryLightboxItemTemplate"] = value;
            }
        }

        /// <summary>
        /// Default template for the list display of downloads.
        /// </summary>
        [ConfigurationProperty("listModeTemplate", DefaultValue = "~/Sitefinity/ControlTemplates/Libraries/DownloadListTemplate.ascx", IsRequired = false)]
        public string ListModeTemplate
        {
            get
            {
                return (string)base["listModeTemplate"];
            }
            set
            {
                base["listModeTemplate"] = value;
            }
        }

        /// <summary>
        /// Default template for the table display of downloads.
        /// </summary>
        [ConfigurationProperty("tableModeTemplate", DefaultValue = "~/Sitefinity/ControlTemplates/Libraries/DownloadListTableModeTemplate.ascx", IsRequired = false)]
        public string TableModeTemplate
        {
            get
            {
                return (string)base["tableModeTemplate"];
            }
            set
            {
                base["tableModeTemplate"] = value;
            }
        }

        /// <summary>
        /// Default template for the testimonials tag editor, taken from the admin template folder
        /// rather than the Libraries folder used above.
        /// </summary>
        [ConfigurationProperty("testimonialsTagEditorTemplate", DefaultValue = "~/Sitefinity/Admin/ControlTemplates/Testimonials/TestimonialsTagEditor.ascx", IsRequired = false)]
        public string TestimonialsTagEditorTemplate
        {
            get
            {
                return (string)base["testimonialsTagEditorTemplate"];
            }
            set
            {
                base["testimonialsTagEditorTemplate"] = value;
            }
        }
    }
}
