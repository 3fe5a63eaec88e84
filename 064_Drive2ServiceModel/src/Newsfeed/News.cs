/*
 * Pairs a DriveDocumentOperation with a long Offset; both are settable and unchecked.
 */
namespace Drive2.ServiceModel.Newsfeed
{
    public class News
    {
        public long Offset { get; set; }
        public DriveDocumentOperation Operation { get; set; }
    }
}
