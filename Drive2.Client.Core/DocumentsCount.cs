namespace Drive2.Client.Core
{
    public class DocumentsCount
    {
        public DocumentsCount(long count)
        {
            Count = count;
        }

        public long Count { get; }
    }

    /// <summary>
    /// How many bytes of a partial upload the service already holds.
    /// </summary>
    public class AlreadyUploadedBytes
    {
        public AlreadyUploadedBytes(long bytes)
        {
            Bytes = bytes;
        }

        public long Bytes { get; }
    }
}
