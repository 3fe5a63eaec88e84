/*
 * Groups the view, document, newsfeed and partial upload operation sets behind one entry point.
 */
namespace Drive2.Client
{
    public interface IDrive2Client
    {
        IViews Views { get; }

        IDocuments Documents { get; }

        INewsfeeds Newsfeeds { get; }

        IPartialUploads PartialUploads { get; }
    }
}
