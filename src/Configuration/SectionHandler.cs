/*
 * Maps the section that ConfigHelper loads from "telerik/testimonials" onto typed properties.
 * These cover a default provider and its provider list, a default generic content provider with
 * its GenericContentElement collection, a membership provider name, a temp folder and an admin
 * control path. Each property reads or writes the ConfigurationSection indexer under the same
 * attribute name given in its ConfigurationProperty attribute.
 */
using System.Web;
using System.Configuration;
using System.Web.Configuration;

namespace Telerik.Testimonials.Configuration
{
    public class SectionHandler : ConfigurationSection
    {
        [ConfigurationProperty("defaultProvider")]
        [StringValidator]
        public string DefaultProvider
        {
            get
            {
                return (string)base["defaultProvider"];
            }
            set
            {
                base["defaultProvider"] = value;
            }
        }

        /// <summary>
        /// Standard add/remove/clear provider list; it has no setter, so code changes the
        /// collection's entries instead of replacing the collection.
        /// </summary>
        [ConfigurationProperty("providers")]
        public ProviderSettingsCollection Providers
        {
            get
            {
                return (ProviderSettingsCollection)base["providers"];
            }
        }

        /// <summary>
        /// Exposed as DefaultContentProvider but stored under the "defaultGenericProvider"
        /// attribute; TestimonialsManager and CommandPanel read it as the provider name to use when
        /// none is given.
        /// </summary>
        [ConfigurationProperty("defaultGenericProvider")]
        [StringValidator]
        public string DefaultContentProvider
        {
            get
            {
                return (string)base["defaultGenericProvider"];
            }
            set
            {
                base["defaultGenericProvider"] = value;
            }
        }

        /// <summary>
        /// The collection whose entries are keyed by each element's providerName attribute.
        /// </summary>
        [ConfigurationProperty("genericContentProviders")]
        public GenericContentSettingsCollection GenericContentProviders
        {
            get
            {
                return (GenericContentSettingsCollection)base["genericContentProviders"];
            }
        }

        [ConfigurationProperty("membershipProviderName", DefaultValue = "", IsRequired = false)]
        [StringValidator]
        public string MembershipProviderName
        {
            get
            {
                return (string)base["membershipProviderName"];
            }
            set
            {
                base["membershipProviderName"] = value;
            }
        }

        /// <summary>
        /// Defaults to an application-relative folder under App_Data.
        /// </summary>
        [StringValidator]
        [ConfigurationProperty("tempFolder", DefaultValue = "~/App_Data/Testimonials_Temp/", IsRequired = false)]
        public string TempFolder
        {
            get
            {
                return (string)base["tempFolder"];
            }
            set
            {
                base["tempFolder"] = value;
            }
        }

        [ConfigurationProperty("telerikAdminControl", DefaultValue = "~/Admin/ClientManager/ClientProfile.ascx", IsRequired = false)]
        [StringValidator]
        public string TelerikAdminControl
        {
            get
            {
                return (string)base["telerikAdminControl"];
            }
            set
            {
                base["telerikAdminControl"] = value;
            }
        }
    }
}
