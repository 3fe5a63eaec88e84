/*
 * Holds a required document path plus an optional link id and link type, and formats them as text.
 */
using System.Text;
using JetBrains.Annotations;

namespace Drive2.ServiceModel
{
    /// <summary>
    /// Структура информации о ссылке.
    /// </summary>
    public class LinkInfo
    {
        [NotNull]
        public DocumentPath Path { get; }

        [CanBeNull]
        public string Id { get; set; }

        [CanBeNull]
        public LinkType? LinkType { get; set; }

        public LinkInfo([NotNull] DocumentPath path)
        {
            // Path is fixed at construction and cannot be null; Id and LinkType can be set later.
            Path = path ?? throw new System.ArgumentNullException(nameof(path));
        }

        public override string ToString()
        {
            var builder = new StringBuilder($"{nameof(Path)}: {Path}; {nameof(Id)}: {Id}");
            // LinkType is appended only when set, while Id is always printed, empty when null.
            if (LinkType.HasValue)
                builder.Append($"; {nameof(LinkType)}: {LinkType}");

            return builder.ToString();
        }
    }
}
