/*
 * Semicolon used as the separator character for splitting collections.
 */
namespace Portal.Requisites
{
    public static class CollectionSplitters
    {
        public const char Splitter = ';';
    }
}
