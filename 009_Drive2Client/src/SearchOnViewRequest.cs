/*
 * Pairs a view name with the search to run on that view, and both are required. The one-argument
 * constructor supplies a new OnViewSearch. Search is checked first, so with both null the
 * exception names search.
 */
using System;
using JetBrains.Annotations;
using Drive2.ServiceModel;

namespace Drive2.Client
{
    public class SearchOnViewRequest
    {
        public SearchOnViewRequest([NotNull] string viewName, [NotNull] OnViewSearch search)
        {
            Search = search ?? throw new ArgumentNullException(nameof(search));
            ViewName = viewName ?? throw new ArgumentNullException(nameof(viewName));
        }

        public SearchOnViewRequest([NotNull] string viewName)
            : this(viewName, new OnViewSearch())
        {
        }

        [NotNull]
        public string ViewName { get; }
        [NotNull]
        public OnViewSearch Search { get; }
    }
}
