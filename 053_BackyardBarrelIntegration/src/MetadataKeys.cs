/*
 * Metadata dictionary keys. TranscodingKey holds a JSON document and TranscodingIdKey holds an id
 * string.
 */
namespace Backyard.Barrel.Integration
{
    public class MetadataKeys
    {

        public const string TranscodingKey = "transcoding";
        public const string TranscodingIdKey = "transcodingId";
        public const string ImageProcessingInfo = "image processing info";
    }
}
