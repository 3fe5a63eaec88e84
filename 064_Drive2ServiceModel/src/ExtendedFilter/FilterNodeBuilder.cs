/*
 * Static factory that turns typed filter requests into FilterNode objects. And and Or wrap a
 * materialized list of children. Leaf builders set FieldName, Value (converted implicitly to
 * DriveDocumentValue), a FilterType, the operator token read from the operator object's Name, and
 * the occurs condition. Ordered types (int, long, DateTime) go through ComparableField, and Guid
 * and bool go through CompleteMatchField, so each family's node shape is set in one place. Passing
 * a null operator object throws NullReferenceException when its Name is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Drive2.ServiceModel.ExtendedFilter
{
    internal static class FilterNodeBuilder
    {
        public static FilterNode And(IEnumerable<FilterNode> children) => Logical(FilterType.And, children);

        public static FilterNode Or(IEnumerable<FilterNode> children) => Logical(FilterType.Or, children);

        /// <summary>
        /// This is the only leaf builder besides ListField that sets CaseSensitive. The other
        /// builders leave it true, so it is omitted from their JSON.
        /// </summary>
        public static FilterNode StringField(string fieldName,
                                             string value,
                                             FilterStringComparisonOperator comparisonOperator,
                                             FilterOccursCondition occursCondition,
                                             bool caseSensitive)
        {
            return new FilterNode
            {
                FieldName = fieldName,
                Value = value,
                Type = FilterType.Value,
                ComparisonOperator = comparisonOperator.Name,
                OccursCondition = occursCondition,
                CaseSensitive = caseSensitive
            };
        }

        public static FilterNode IntField(string fieldName,
                                          int value,
                                          FilterComparableComparisonOperator comparisonOperator,
                                          FilterOccursCondition occursCondition) =>
            ComparableField(fieldName, value, comparisonOperator, occursCondition);

        public static FilterNode LongField(string fieldName,
                                           long value,
                                           FilterComparableComparisonOperator comparisonOperator,
                                           FilterOccursCondition occursCondition) =>
            ComparableField(fieldName, value, comparisonOperator, occursCondition);

        public static FilterNode DateTimeField(string fieldName,
                                               DateTime value,
                                               FilterComparableComparisonOperator comparisonOperator,
                                               FilterOccursCondition occursCondition) =>
            ComparableField(fieldName, value, comparisonOperator, occursCondition);

        /// <summary>
        /// Guid and bool take no operator, so ComparisonOperator stays null and is not serialized.
        /// </summary>
        public static FilterNode GuidField(string fieldName, Guid value, FilterOccursCondition occursCondition)
        {
            return CompleteMatchField(fieldName, value, occursCondition);
        }

        public static FilterNode BoolField(string fieldName, bool value, FilterOccursCondition occursCondition) =>
            CompleteMatchField(fieldName, value, occursCondition);

        /// <summary>
        /// Only the name and the type are set. OccursCondition stays Must and Value stays null, so
        /// neither is written.
        /// </summary>
        public static FilterNode FieldPresent(string fieldName)
        {
            return new FilterNode
            {
                FieldName = fieldName,
                Type = FilterType.FieldPresent,
            };
        }

        public static FilterNode FieldAbsent(string fieldName)
        {
            return new FilterNode
            {
                FieldName = fieldName,
                Type = FilterType.FieldAbsent,
            };
        }

        /// <summary>
        /// A Path node has no FieldName; the path string itself goes into Value. CaseSensitive
        /// stays true.
        /// </summary>
        public static FilterNode Path(string path,
                                      FilterStringComparisonOperator comparisonOperator,
                                      FilterOccursCondition occursCondition)
        {
            return new FilterNode
            {
                Type = FilterType.Path,
                Value = path,
                ComparisonOperator = comparisonOperator.Name,
                OccursCondition = occursCondition
            };
        }

        /// <summary>
        /// This builds the same node shape as StringField, but with type ValueInList, so the match
        /// runs against a list-valued field.
        /// </summary>
        public static FilterNode ListField(string fieldName,
                                           string value,
                                           FilterStringComparisonOperator comparisonOperator,
                                           FilterOccursCondition occursCondition,
                                           bool caseSensitivity)
        {
            return new FilterNode
            {
                FieldName = fieldName,
                Type = FilterType.ValueInList,
                Value = value,
                ComparisonOperator = comparisonOperator.Name,
                OccursCondition = occursCondition,
                CaseSensitive = caseSensitivity
            };
        }

        /// <summary>
        /// ToList copies the children into a new list, so later changes to the source sequence do
        /// not reach the node. A null sequence throws ArgumentNullException. An empty sequence
        /// yields an empty list, and Json.NET still writes it because only null is treated as the
        /// default.
        /// </summary>
        private static FilterNode Logical(FilterType logicalOperator, IEnumerable<FilterNode> children)
        {
            return new FilterNode {Children = children.ToList(), Type = logicalOperator};
        }

        /// <summary>
        /// Value is the only comparison input here. No operator token is set, so the type alone
        /// (Value) decides the match.
        /// </summary>
        private static FilterNode CompleteMatchField(string fieldName,
                                                     DriveDocumentValue value,
                                                     FilterOccursCondition occursCondition)
        {
            return new FilterNode
            {
                FieldName = fieldName,
                Value = value,
                OccursCondition = occursCondition,
                Type = FilterType.Value
            };
        }

        /// <summary>
        /// All three ordered overloads land here after their int, long or DateTime argument has
        /// been converted to DriveDocumentValue. CaseSensitive is left true.
        /// </summary>
        private static FilterNode ComparableField(string fieldName,
                                                  DriveDocumentValue value,
                                                  FilterComparableComparisonOperator comparisonOperator,
                                                  FilterOccursCondition occursCondition)
        {
            return new FilterNode
            {
                FieldName = fieldName,
                Value = value,
                Type = FilterType.Value,
                ComparisonOperator = comparisonOperator.Name,
                OccursCondition = occursCondition
            };
        }
    }
}
