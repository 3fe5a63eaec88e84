/*
 * Serializes objects to and from XML with XmlSerializer, creating one serializer per type and
 * keeping it in a concurrent dictionary used by every call on the instance. Output is indented
 * UTF-8 with no byte order mark, no XML declaration and no xsi or xsd namespace declarations.
 * Deserialization runs without an XML resolver and logs each failure before rethrowing it as
 * SerializationException, while serialization errors are not caught here.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using TelnoVik.Billy.Core.Serialization.Extensions;
using Microsoft.Extensions.Logging;

namespace TelnoVik.Billy.Core.Serialization
{
    internal class XmlDataSerializer : ISingleFormatSerializer
    {
        public XmlDataSerializer(ILogger<XmlDataSerializer> logger)
        {
            this.logger = logger;
            xmlWriterSettings = new XmlWriterSettings {Indent = true, Encoding = new UTF8Encoding(false), OmitXmlDeclaration = true};
            ns = new XmlSerializerNamespaces();
            // Registering only the empty prefix and namespace keeps XmlSerializer from adding its
            // default xsi and xsd namespace declarations to the root element.
            ns.Add("", "");
        }

        public SerializationType SupportedType => SerializationType.Xml;

        public void Serialize(Stream stream, object obj, Type objType)
        {
            var xmlSerializer = serializers.GetOrAdd(objType, createSerializerFunc);
            // Disposing the writer flushes it; with the default settings, the caller's stream is
            // left open.
            using(var writer = XmlWriter.Create(stream, xmlWriterSettings))
                xmlSerializer.Serialize(writer, obj, ns);
        }

        public byte[] Serialize(object obj, Type objType)
        {
            var xmlSerializer = serializers.GetOrAdd(objType, createSerializerFunc);
            using(var memoryStream = new MemoryStream())
            {
                using(var writer = XmlWriter.Create(memoryStream, xmlWriterSettings))
                    xmlSerializer.Serialize(writer, obj, ns);
                // ToArray runs only after the inner using has disposed the writer, so all of the
                // buffered XML is in the array.
                return memoryStream.ToArray();
            }
        }

        public string Stringify(object obj, Type objType)
        {
            var serializedObj = Serialize(obj, objType);
            return Encoding.UTF8.GetString(serializedObj);
        }

        public T Deserialize<T>(Stream stream)
        {
            return (T)Deserialize(stream, typeof(T));
        }

        public T Deserialize<T>(byte[] bytes)
        {
            return (T)Deserialize(bytes, typeof(T));
        }

        public object Deserialize(byte[] bytes, Type objType)
        {
            using(var stream = new MemoryStream(bytes))
                return Deserialize(stream, objType);
        }

        public object Deserialize(Stream stream, Type objType)
        {
            var xmlSerializer = serializers.GetOrAdd(objType, createSerializerFunc);
            try
            {
                // With XmlResolver set to null, external resources that the document refers to,
                // such as an external DTD, are not fetched.
                using(var reader = new XmlTextReader(stream) {XmlResolver = null}) //https://www.owasp.org/index.php/XML_External_Entity_%28XXE%29_Processing#XmlTextReader
                    return xmlSerializer.Deserialize(reader);
            }
            catch(Exception e)
            {
                logger.LogError(e, "Fail to deserialize type {ObjectTypeName}", objType.Name);
                throw new SerializationException("Fail to deserialize type " + objType.Name, e);
            }
        }

        private readonly ILogger<XmlDataSerializer> logger;
        private readonly XmlSerializerNamespaces ns;
        /// <summary>
        /// Serializers are built once per type and then reused; under a race GetOrAdd may run this
        /// factory more than once, but only one result is stored.
        /// </summary>
        private readonly Func<Type, XmlSerializer> createSerializerFunc = type => new XmlSerializer(type);
        private readonly ConcurrentDictionary<Type, XmlSerializer> serializers = new ConcurrentDictionary<Type, XmlSerializer>();

        private readonly XmlWriterSettings xmlWriterSettings;
    }
}
