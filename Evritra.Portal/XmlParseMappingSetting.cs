/*
 * Attribute naming the XPath for a class's nodes and an alternate XML attribute name for a
 * property.
 */
namespace Evritra.Portal
{
    public class XmlParseMappingSetting : System.Attribute
    {
        public string MappingPath { get; set; }

        public string MappingName { get; set; }

        public XmlParseMappingSetting()
        {
        }
    }
}
