/*
 * Builds arrays of objects from XML by reflection. The target class carries an
 * XmlParseMappingSetting whose MappingPath is an XPath selecting one node per object. Each node's
 * attributes are matched to public properties by name, ignoring case, or by a property's
 * MappingName, then converted and assigned. A value that fails to convert or assign is logged and
 * skipped, leaving that property at its default while the remaining attributes still load.
 */
namespace Evritra.Portal
{
    public static class XmlObjectParser
    {
        public static T[] ParseXml<T>(string xmlfile) where T : class
        {
            System.Xml.XmlDocument document = new System.Xml.XmlDocument();
            // Setting XmlResolver to null keeps the load from resolving external resources such as
            // DTDs or external entities.
            document.XmlResolver = null;
            document.Load(xmlfile);
            return ParseXml<T>(document);
        }

        public static T[] ParseXml<T>(System.Xml.XmlNode xmlNode) where T : class
        {
            System.Type type = typeof(T);
            string mappingPath = GetClassMappingPath(type);
            System.Xml.XmlNodeList nodes = xmlNode.SelectNodes(mappingPath);
            // When nothing matches, the method returns null rather than an empty array, so callers
            // must check for null.
            if (nodes.Count == 0)
            {
                return null;
            }
            T[] result = new T[nodes.Count];
            for (int i = 0; i < result.Length; i++)
            {
                // CreateInstance includes non-public constructors, so a class whose only
                // parameterless constructor is private can still be built.
                result[i] = (T)CreateInstance(type);
                System.Reflection.PropertyInfo property;
                object value;
                foreach (System.Xml.XmlAttribute attribute in nodes[i].Attributes)
                {
                    property = GetPropertyInfo(type, attribute.Name);
                    if (property != null)
                    {
                        try
                        {
                            // Convert.ChangeType converts using the current culture; for example,
                            // the attribute text "42" for an int property becomes 42, while "abc"
                            // throws and is logged below.
                            value = System.Convert.ChangeType(attribute.Value, property.PropertyType);
                            type.InvokeMember(property.Name, System.Reflection.BindingFlags.SetProperty, null, result[i], new object[] { value });
                        }
                        catch (System.Exception ex)
                        {
                            Evritra.Portal.Log.Logger.GetInstance().WriteLog(Evritra.Portal.Log.LogType.Error, "Get property value error, property name:{0} value:{1} target type:{2} error:{3}", new object[] { property.Name, attribute.Value, property.PropertyType.FullName, ex.ToString() });
                        }
                    }
                }
            }
            return result;
        }

        private static string GetClassMappingPath(System.Type type)
        {
            object[] attributes = type.GetCustomAttributes(false);
            // Only the class's first custom attribute is consulted. If the class has no
            // attributes, indexing throws, and if the first one is another type, setting is null
            // and reading MappingPath throws.
            XmlParseMappingSetting setting = attributes[0] as XmlParseMappingSetting;
            string mappingPath = setting.MappingPath;
            if (string.IsNullOrEmpty(mappingPath))
            {
                throw new System.Exception("XmlParseMappingSetting.MappingPath can't be null or empty.");
            }
            return mappingPath;
        }

        private static object CreateInstance(System.Type type)
        {
            return type.InvokeMember(null, System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.CreateInstance, null, null, null);
        }

        private static System.Reflection.PropertyInfo GetPropertyInfo(System.Type type, string mappingName)
        {
            // GetProperties returns only public properties, so XML attributes never reach
            // non-public ones.
            System.Reflection.PropertyInfo[] properties = type.GetProperties();
            object[] attributes;
            XmlParseMappingSetting setting;
            foreach (System.Reflection.PropertyInfo property in properties)
            {
                // For each property, in the order GetProperties returns them, the property's own
                // name is tested before its mapping name, and the first property matching either
                // way is returned.
                if (string.Compare(property.Name, mappingName, true) == 0)
                {
                    return property;
                }
                attributes = property.GetCustomAttributes(false);
                if (attributes != null && attributes.Length > 0)
                {
                    // Only a first attribute of type XmlParseMappingSetting names a mapping.
                    setting = attributes[0] as XmlParseMappingSetting;
                    if (setting != null && string.Compare(setting.MappingName, mappingName, true) == 0)
                    {
                        return property;
                    }
                }
            }
            return null;
        }
    }
}
