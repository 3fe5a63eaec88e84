/*
 * Names three download kinds: fields only, content, or multipart.
 */
namespace Drive2.ServiceModel
{
    public enum Download
    {
        Fields,
        Content,
        Multipart,
    }
}
