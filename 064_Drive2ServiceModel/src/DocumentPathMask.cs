using System;
using System.Collections.Generic;
using System.Linq;

namespace Drive2.ServiceModel
{
    /// <summary>
    /// Маска пути: сегмент "*" совпадает с любым сегментом документа.
    /// </summary>
    public class DocumentPathMask
    {
        public DocumentPathMask(params string[] segments)
        {
            Segments = segments ?? throw new ArgumentNullException(nameof(segments));
        }

        public IReadOnlyList<string> Segments { get; }

        public bool Covers(DocumentPath path) =>
            path.Segments.Count == Segments.Count && Segments.Zip(path.Segments, (mask, segment) => mask.Covers(segment)).All(x => x);

        public override string ToString() => string.Join("/", Segments);
    }
}
