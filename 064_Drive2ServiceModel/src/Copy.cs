/*
 * Immutable copy instruction holding a source and a target path, both required: the constructor
 * throws ArgumentNullException if either is null.
 */
using JetBrains.Annotations;

namespace Drive2.ServiceModel
{
    /// <summary>
    /// Структура информации о копировании документа.
    /// </summary>
    public class Copy
    {
        [NotNull]
        public DocumentPath From { get; }

        [NotNull]
        public DocumentPath To { get; }

        public Copy([NotNull] DocumentPath from, [NotNull] DocumentPath to)
        {
            From = from ?? throw new System.ArgumentNullException(nameof(from));
            To = to ?? throw new System.ArgumentNullException(nameof(to));
        }

        /// <summary>
        /// Prints both joined paths, e.g. "From: a/b; To: a/c".
        /// </summary>
        public override string ToString() => $"{nameof(From)}: {From}; {nameof(To)}: {To}";
    }
}
