/*
 * Groups one or more child filters under one LogicalOperator, forming the inner nodes of a filter
 * tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Kontur.Rest.Filter
{
    [PublicAPI]
    public class LogicalFilter : IFilter
    {
        public LogicalFilter(LogicalOperator @operator, IList<IFilter> filters)
        {
            if (filters == null)
            {
                throw new ArgumentNullException("filters");
            }

            if (!filters.Any())
            {
                throw new ArgumentException("Filters list can't be empty.", "filters");
            }

            // The caller's list is stored by reference, so later changes to it show up in Filters.
            Filters = filters;
            Operator = @operator;
        }

        /// <summary>
        /// A null params array fails in ToList with ArgumentNullException before the checks above
        /// run.
        /// </summary>
        public LogicalFilter(LogicalOperator @operator, params IFilter[] filters)
            : this(@operator, filters.ToList())
        {
        }

        public FilterType Type => FilterType.Logical;

        public string SerializeToString(FilterFieldFormatMode formatMode)
        {
            // Children serialize with the same format mode and are joined by the operator's enum
            // name with no spaces, while ToString puts a space on each side of it.
            return $"({String.Join(Operator.ToString(), Filters.Select(x => x.SerializeToString(formatMode)))})";
        }

        public IList<IFilter> Filters { get; private set; }

        public LogicalOperator Operator { get; private set; }

        public override string ToString()
        {
            return $"({String.Join($" {Operator} ", Filters)})";
        }
    }
}
