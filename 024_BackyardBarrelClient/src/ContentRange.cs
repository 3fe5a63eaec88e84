/*
 * Describes which bytes a download covers; the length-only constructor leaves From and To null for
 * whole-file results.
 */
namespace Backyard.Barrel.Client
{
    public class ContentRange
    {
        public ContentRange(long? from, long? to, long? length)
        {
            From = from;
            To = to;
            Length = length;
        }
        
        public ContentRange(long? length)
        {
            Length = length;
        }
        
        public long? From { get;}
        
        public long? To { get;}

        public long? Length { get; }
    }
}
