namespace TelnoVik.Billy.Core.UI.ApiClientFoundation.Networking
{
    /// <summary>
    /// Accept and ContentType give this serializer's header values.
    /// </summary>
    public interface ISerializer2
    {
        string Accept { get; }
        string ContentType { get; }

        byte[] Serialize<T>(T obj);
        T Deserialize<T>(byte[] bytes);
    }
}
