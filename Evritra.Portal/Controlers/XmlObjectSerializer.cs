using System.IO;
using System.Xml.Serialization;

namespace Evritra.Portal.Controlers
{
    /// <summary>
    /// Reads and writes an object as an XML file.
    /// </summary>
    public static class XmlObjectSerializer
    {
        public static T Load<T>(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        public static void Save(string path, object obj)
        {
            using (FileStream stream = File.Create(path))
            {
                new XmlSerializer(obj.GetType()).Serialize(stream, obj);
            }
        }
    }
}
