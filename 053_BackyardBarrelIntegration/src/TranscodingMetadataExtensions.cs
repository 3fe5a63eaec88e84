/*
 * Extension methods that read job info stored as JSON under TranscodingKey in a string metadata
 * dictionary, and that find or remove the id stored under TranscodingIdKey. A null dictionary and
 * a missing key give different results. Both info readers use the same key.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Backyard.Barrel.Integration
{
    internal static class TranscodingMetadataExtensions
    {
        public static TranscodingInfo GetTranscodingInfo(this IDictionary<string, string> metadata)
        {
            // A null dictionary yields an empty info object, while a dictionary that lacks the key
            // yields null, so callers can tell the two apart.
            if (metadata == null)
            {
                return TranscodingInfo.Empty;
            }

            if (!metadata.TryGetValue(MetadataKeys.TranscodingKey, out var jsonValue))
            {
                return null;
            }

            return JsonConvert.DeserializeObject<TranscodingInfo>(jsonValue, JsonSettingsFactory.Default);
        }

        public static AudioProcessingInfo GetAudioProcessingInfo(this IDictionary<string, string> metadata)
        {
            if (metadata == null)
            {
                return AudioProcessingInfo.Waiting;
            }

            // Same key as GetTranscodingInfo, so one stored entry is read by either method,
            // depending on the expected shape.
            if (!metadata.TryGetValue(MetadataKeys.TranscodingKey, out var jsonValue))
            {
                return null;
            }

            return JsonConvert.DeserializeObject<AudioProcessingInfo>(jsonValue, JsonSettingsFactory.Default);
        }

        public static string FindId(this IDictionary<string, string> metadata, string idMetadataKey)
        {
            if (!metadata.TryGetValue(idMetadataKey, out var id))
            {
                return null;
            }

            return id;
        }

        /// <summary>
        /// Returns the id even when it is empty, but removes the entry only when it is non-empty.
        /// For an entry holding "", the method returns "" and the entry stays.
        /// </summary>
        public static string RemoveTranscodingIdIfExists(this IDictionary<string, string> metadata)
        {
            var id = FindId(metadata, MetadataKeys.TranscodingIdKey);

            if (!string.IsNullOrEmpty(id))
            {
                metadata.Remove(MetadataKeys.TranscodingIdKey);
            }

            return id;
        }
    }
}
