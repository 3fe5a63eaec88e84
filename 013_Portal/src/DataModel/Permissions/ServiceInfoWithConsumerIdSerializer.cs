/*
 * Writes and reads ServiceInfo records as text lines that start with the consumer id: the Guid, a
 * tab, then the short SERVICE\tBEGIN\tEND\tEXTEND form. Reading parses the Guid and hands the rest
 * to ServiceInfo.TryParse, which sets the consumer id. A line that fails either step gives null,
 * and DeserializeArray drops it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Kontur.Utilities;

namespace Portal.DataModel.Permissions
{
    public class ServiceInfoWithConsumerIdSerializer
    {
        public string Serialize(ServiceInfo serviceInfo)
        {
            // The short form ends in CRLF, so SerializeArray's plain concatenation yields one
            // record per line, without flags.
            return $"{serviceInfo.ConsumerId}\t{serviceInfo.SerializeToPlainTextShort()}";
        }

        public string SerializeArray(ServiceInfo[] serviceInfos)
        {
            var sb = new StringBuilder();
            foreach (var serviceInfo in serviceInfos)
            {
                sb.Append(Serialize(serviceInfo));
            }
            return sb.ToString();
        }

        public ServiceInfo TryDeserialize(string serializedServiceInfo)
        {
            var service = serializedServiceInfo.SplitOnFirst('\t');
            if (service.Length != 2) return null;

            var consumerId = service[0];
            Guid consumerGuid;
            if (!Guid.TryParse(consumerId, out consumerGuid)) return null;

            var row = service[1];
            ServiceInfo serviceInfo;
            return ServiceInfo.TryParse(consumerGuid, row, out serviceInfo) ? serviceInfo : null;
        }

        public ServiceInfo[] DeserializeArray(Stream stream)
        {
            var infos = new List<ServiceInfo>();
            using (var reader = new StreamReader(stream))
            {
                string str;
                while ((str = reader.ReadLine()) != null)
                {
                    var info = TryDeserialize(str);
                    if (info == null) continue;
                    infos.Add(info);
                }
            }
            return infos.ToArray();
        }
    }
}
