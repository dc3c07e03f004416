namespace Evritra.Portal.Models
{
    /// <summary>
    /// One entry of ToolList.xml, mapped from each "//Tool" node.
    /// </summary>
    [XmlParseMappingSetting(MappingPath = "//Tool")]
    public class ToolInfo
    {
        public int Index { get; set; }
        public string Name { get; set; }
        public string FileName { get; set; }
        public string RegistryKey { get; set; }
        public string RegistryPath { get; set; }
        public string RegistryName { get; set; }
        public string Url { get; set; }
        public string UrlIconPath { get; set; }
    }
}
