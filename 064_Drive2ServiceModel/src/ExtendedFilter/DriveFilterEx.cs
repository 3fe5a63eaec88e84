/*
 * Builds extended filters as trees of FilterNode. Static entry points either return a field
 * builder for a reserved field (_createdAt, _updatedAt, _depth) or a checked custom field, or
 * build a path node directly. And and Or merge the roots of existing filters into one node. Each
 * DriveFilterEx only wraps its Root, and the JSON converter serializes that root.
 */
using System;
using System.Linq;

namespace Drive2.ServiceModel.ExtendedFilter
{
    /// <summary>
    /// Drive filter for the extended queries based on the JSON DSL or regular queries
    /// </summary>
    [Newtonsoft.Json.JsonConverter(typeof(ExtendedFilterJsonConverter))]
    public class DriveFilterEx
    {
        /// <summary>
        /// FilterNodeBuilder.And and Or read this node from each child, and
        /// ExtendedFilterJsonConverter writes only this node.
        /// </summary>
        internal readonly FilterNode Root;

        public static IComparableFieldFilterBuilder<DateTime> ByCreatedAt() => new FieldFilterBuilder("_createdAt");

        public static IComparableFieldFilterBuilder<DateTime> ByUpdatedAt() => new FieldFilterBuilder("_updatedAt");

        public static IComparableFieldFilterBuilder<int> ByDepth() => new FieldFilterBuilder("_depth");

        public static DriveFilterEx ByPath(
            string path, FilterStringComparisonOperator comparisonOperator, FilterOccursCondition occursCondition)
        {
            // An empty path throws ArgumentNullException as well, not ArgumentException.
            if (string.IsNullOrEmpty(path)) throw new ArgumentNullException(nameof(path));

            return new DriveFilterEx(FilterNodeBuilder.Path(path, comparisonOperator, occursCondition));
        }

        public static IFieldFilterBuilder ByCustomField(string fieldName)
        {
            if (string.IsNullOrEmpty(fieldName)) throw new ArgumentNullException(nameof(fieldName), "Field name can't be null or empty");
            // The underscore prefix belongs to reserved fields such as _depth, so custom names
            // starting with it are rejected.
            if (fieldName.StartsWith("_"))
                throw new ArgumentException("Custom field name cannot starts with reserved field prefix", nameof(fieldName));

            return new FieldFilterBuilder(fieldName);
        }

        /// <summary>
        /// A null array passes on as a null sequence through ?. but a null element inside it would
        /// throw NullReferenceException at x.Root once the sequence is enumerated.
        /// </summary>
        public static DriveFilterEx Or(params DriveFilterEx[] children) =>
            new DriveFilterEx(
                FilterNodeBuilder.Or(@children?.Select(x => x.Root)) 
            );

        public static DriveFilterEx And(params DriveFilterEx[] children) =>
            new DriveFilterEx(
                FilterNodeBuilder.And(@children?.Select(x => x.Root))
            );

        internal DriveFilterEx(FilterNode root) => Root = root;
    }
}
