/*
 * Holds the GenericContentElement entries of the configuration section, keyed by ProviderName. The
 * configuration system calls the CreateNewElement overloads while reading the file and
 * GetElementKey to index each entry, while Insert lets code add an element directly.
 */
using System.Web;
using System.Configuration;

namespace Telerik.Testimonials.Configuration
{
    public class GenericContentSettingsCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new GenericContentElement();
        }

        protected override ConfigurationElement CreateNewElement(string elementName)
        {
            return new GenericContentElement(elementName);
        }

        /// <summary>
        /// The cast holds because both factory methods above create only GenericContentElement
        /// instances.
        /// </summary>
        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((GenericContentElement)element).ProviderName;
        }

        public void Insert(GenericContentElement element)
        {
            this.BaseAdd(element);
        }
    }
}
