using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace CommonLib.Helpers
{
    public static class XmlHelper
    {
        public static T ReadXML<T>(string path)
        {
            using (var reader = new StreamReader(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }

        /// <summary>
        /// Serialises entity to an XML string with a UTF-8 declaration, or without one when
        /// omitXmlDeclaration is true.
        /// </summary>
        public static string SerializeToXmlStr<T>(T entity, bool omitXmlDeclaration)
        {
            var settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false), OmitXmlDeclaration = omitXmlDeclaration };
            using (var stream = new MemoryStream())
            {
                using (var writer = XmlWriter.Create(stream, settings))
                {
                    new XmlSerializer(typeof(T)).Serialize(writer, entity);
                }
                return new UTF8Encoding(false).GetString(stream.ToArray());
            }
        }
    }
}
