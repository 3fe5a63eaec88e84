/*
 * Result of an upload as an array of stored items.
 */
namespace Backyard.Barrel.Integration
{
    public class BarrelUploadResult
    {
        public BarrelStoredItem[] StoredItems { get; set; }
    }

    /// <summary>
    /// Has the same fields as BarrelStorageItem but is a separate type, so a change to one does not
    /// carry over to the other.
    /// </summary>
    public class BarrelStoredItem
    {
        public string Path { get; set; }
        public long Size { get; set; }
        public string ContentType { get; set; }

        public System.DateTime CreatedDate { get; set; }

        public System.Collections.Generic.IDictionary<string, string> Metadata { get; set; }
    }
}
