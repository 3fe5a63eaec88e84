namespace Backyard.Data;

/// <summary>
/// An entity stored with a row version that the versioned repositories compare and bump on write.
/// </summary>
public interface IHasVersion<out TKey> : IHasPrimaryKey<TKey>
{
    long Version { get; set; }
}
