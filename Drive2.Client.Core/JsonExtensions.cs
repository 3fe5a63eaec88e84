using System.Text;
using Newtonsoft.Json;

namespace Drive2.Client.Core
{
    /// <summary>
    /// UTF-8 JSON of request and response bodies; nulls are left out of what is sent.
    /// </summary>
    public static class JsonExtensions
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings {NullValueHandling = NullValueHandling.Ignore};

        public static byte[] ToJson<T>(this T value) => Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value, Settings));

        public static T FromJson<T>(this byte[] json) => JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(json), Settings);
    }
}
