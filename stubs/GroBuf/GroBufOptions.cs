// Stand-in for GroBuf's GroBufOptions.
namespace GroBuf;

[Flags]
public enum GroBufOptions
{
    None = 0,
    /// <summary>
    /// Without it, an object whose members all hold default values is written as null.
    /// </summary>
    WriteEmptyObjects = 1,
}
