/*
 * Converts permission data between objects and a line-based plain-text form. Serialize picks the
 * format by the runtime type: ping, version and statistics responses and ServiceInfoId arrays go
 * through JSON. ServiceInfo and its arrays use the short tab-separated line, ErrorResponse becomes
 * its status followed by one message per line, and anything else falls back to ToString.
 * Deserialize chooses by the requested type the same way and returns default for other types. The
 * string overload writes the text into a memory stream and reuses the stream path.
 */
using System;
using System.IO;
using System.Linq;
using Portal.Common;

namespace Portal.DataModel.Permissions
{
    public class Serializer : ISerializer
    {
        private readonly JsonSerializer jsonSerializer;

        public Serializer()
        {
            this.jsonSerializer = new JsonSerializer(false, true);
        }
        public string ContentType => "text/plain";

        public void Serialize<T>(T item, Stream outputStream)
        {
            // The writer is flushed but not disposed, so outputStream stays open for the caller;
            // disposing the writer would close it.
            var writer = new StreamWriter(outputStream);
            writer.Write(Serialize(item));
            writer.Flush();
        }

        public string Serialize<T>(T item)
        {
            // The runtime type is used, so a null item throws here. A subclass of a listed type
            // fails the exact-type checks and falls through to ToString.
            var type = item.GetType();

            if (type == typeof(PingResponse) || type == typeof(VersionResponse) || type == typeof(ServiceStatistics) || type == typeof(ServiceInfoId[]))
            {
                return jsonSerializer.Serialize<T>(item);
            }

            if (type == typeof(ServiceInfo))
            {
                // Flags are not written in the short form; when the line is read back,
                // ServiceInfo.Parse gives a four-field line the flag value 1.
                return SerializeServiceInfo(GetAs<ServiceInfo>(item));
            }

            // Each ServiceInfo line already ends in CRLF, so joining with an empty separator still
            // yields one record per line.
            if (type.IsArray && type.HasElementType && type.GetElementType() == typeof(ServiceInfo))
            {
                return SerializeServiceInfoArray(GetAs<ServiceInfo[]>(item));
            }

            if (type == typeof(ErrorResponse))
            {
                return SerializeErrorResponse(GetAs<ErrorResponse>(item));
            }

            return item.ToString();
        }

        public T Deserialize<T>(Stream inputStream)
        {
            if (typeof(T) == typeof(ServiceInfo))
            {
                return GetAs<T>(DeserializeServiceInfo(inputStream));
            }

            if (typeof(T) == typeof(ServiceInfo[]))
            {
                return GetAs<T>(DeserializeServiceInfoArray(inputStream));
            }

            if (typeof(T) == typeof(ServiceInfoId[]))
            {
                return jsonSerializer.Deserialize<T>(inputStream);
            }
            if (typeof(T) == typeof(ErrorResponse))
            {
                return GetAs<T>(DeserializeErrorResponse(inputStream));
            }
            return default(T);
        }

        public T Deserialize<T>(string inputString)
        {
            using (var stream = new MemoryStream())
            {
                var writer = new StreamWriter(stream);

                writer.Write(inputString);
                writer.Flush();
                // Rewinding is needed because writing left the position at the end, where the
                // reader would see no text.
                stream.Position = 0;

                return Deserialize<T>(stream);
            }
        }

        public ISerializedVariables CreateVariables(Stream inputStream)
        {
            throw new NotImplementedException();
        }

        public ISerializedVariables CreateVariables(string inputString)
        {
            throw new NotImplementedException();
        }

        private static ServiceInfo DeserializeServiceInfo(Stream stream)
        {
            using (var reader = new StreamReader(stream))
            {
                // Only the first line is parsed. An unparsable line or an empty stream gives null
                // instead of an exception. The reader also disposes the input stream.
                var str = reader.ReadLine();
                return DeserializeServiceInfo(str);
            }
        }

        private static ServiceInfo[] DeserializeServiceInfoArray(Stream stream)
        {
            var infos = new System.Collections.Generic.List<ServiceInfo>();
            using (var reader = new StreamReader(stream))
            {
                string str;
                while ((str = reader.ReadLine()) != null)
                {
                    var info = DeserializeServiceInfo(str);
                    // Unparsable lines are skipped. A line without tabs still parses, as a deleted
                    // record for that resource.
                    if (info == null) continue;
                    infos.Add(info);
                }
            }
            return infos.ToArray();
        }

        private static ErrorResponse DeserializeErrorResponse(Stream stream)
        {
            ErrorStatus status;
            var messages = new System.Collections.Generic.List<string>();
            using (var reader = new StreamReader(stream))
            {
                // The first line must be an ErrorStatus member name or number, otherwise the whole
                // response is null. Every later line becomes one message.
                if (!Enum.TryParse(reader.ReadLine(), out status)) return null;

                while (!reader.EndOfStream)
                {
                    messages.Add(reader.ReadLine());
                }
            }
            return new ErrorResponse
            {
                ErrorStatus = status,
                ErrorMessages = messages
            };
        }

        private static ServiceInfo DeserializeServiceInfo(string inputString)
        {
            ServiceInfo serviceInfo;
            return ServiceInfo.TryParse(inputString, out serviceInfo) ? serviceInfo : null;
        }

        private static string SerializeServiceInfoArray(ServiceInfo[] serviceInfos)
        {
            return string.Join("", serviceInfos.Select(SerializeServiceInfo));
        }

        private static string SerializeServiceInfo(ServiceInfo serviceInfo)
        {
            return serviceInfo.SerializeToPlainTextShort();
        }

        private static string SerializeErrorResponse(ErrorResponse errorResponse)
        {
            var str = string.Join("\n", errorResponse.ErrorMessages);
            // With no messages this gives "Status\n", which reads back as that status and an empty
            // list. A message containing a line break reads back as two messages.
            return $"{errorResponse.ErrorStatus}\n{str}";
        }

        private static T GetAs<T>(object o)
        {
            // Convert.ChangeType returns a non-convertible object unchanged only when it already
            // has type T, so this works as a cast for these types.
            if (o == null) return default(T);
            return (T)Convert.ChangeType(o, typeof(T));
        }
    }
}
