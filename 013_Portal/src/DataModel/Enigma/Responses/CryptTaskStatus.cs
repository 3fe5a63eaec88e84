/*
 * Crypto task states, InProgress = 0 to Failed = 2, written through EnumDescriptionConverter.
 */
using Newtonsoft.Json;
using Portal.DataModel.Common.Serialization.Converters;

namespace Portal.DataModel.Enigma.Responses
{
    [JsonConverter(typeof(EnumDescriptionConverter))]
    public enum CryptTaskStatus
    {
        InProgress = 0,
        Success = 1,
        Failed = 2
    }
}
