using System;

namespace Drive2.ServiceModel
{
    /// <summary>
    /// Represents information about Public Link.
    /// </summary>
    public class PublicLink
    {
        /// <summary>
        /// Neither argument is checked, so Id and Uri may be null.
        /// </summary>
        public PublicLink(string id, Uri uri)
        {
            Id = id;
            Uri = uri;
        }

        /// <summary>
        /// Url to download file.
        /// </summary>
        public Uri Uri { get; }

        /// <summary>
        /// Token id.
        /// </summary>
        public string Id { get; }
    }
}
