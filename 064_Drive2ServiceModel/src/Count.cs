/*
 * The path is required at construction and fixed afterwards; the two filters are optional and can
 * be set later.
 */
using Drive2.ServiceModel.ExtendedFilter;
using JetBrains.Annotations;

namespace Drive2.ServiceModel
{
    /// <summary>
    /// Структура получения количества документов в папке.
    /// </summary>
    public class Count
    {
        public Count([NotNull] DocumentPath path)
        {
            Path = path ?? throw new System.ArgumentNullException(nameof(path));
        }

        [NotNull]
        public DocumentPath Path { get; }

        [CanBeNull]
        public DriveFilter Filter { get; set; }

        [CanBeNull]
        public DriveFilterEx FilterEx { get; set; }

        /// <summary>
        /// Filters are only flagged, not printed, e.g. "Path: a/b; Filter" when either is set.
        /// </summary>
        public override string ToString() => $"{nameof(Path)}: {Path}" + (Filter != null || FilterEx != null ? "; Filter" : "");
    }
}
