/*
 * Carries a view name and a count description for a count over a named view. The one-argument
 * constructor supplies a new OnViewCount.
 */
using System;
using JetBrains.Annotations;
using Drive2.ServiceModel;

namespace Drive2.Client
{
    public class CountOnViewRequest
    {
        public CountOnViewRequest([NotNull] string viewName, [NotNull] OnViewCount count)
        {
            // A null name also ends here, so it raises ArgumentException rather than
            // ArgumentNullException.
            if (String.IsNullOrEmpty(viewName))
                throw new ArgumentException("View name can not be empty");
            ViewName = viewName;
            Count = count ?? throw new ArgumentNullException(nameof(count));
        }

        public CountOnViewRequest([NotNull] string viewName) : this(viewName, new OnViewCount())
        {
        }

        [NotNull]
        public string ViewName { get; }

        [NotNull]
        public OnViewCount Count { get; }
    }
}
