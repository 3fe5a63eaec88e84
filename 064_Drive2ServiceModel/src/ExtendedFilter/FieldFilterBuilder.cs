/*
 * Turns one field name into DriveFilterEx leaf filters. Each Is overload calls the
 * FilterNodeBuilder factory for its value type and forwards the comparison operator and occurrence
 * condition, plus case sensitivity for strings. Present and Absent take only the field name. The
 * class implements several narrower interfaces, and DriveFilterEx entry points return it through
 * one of them, e.g. ByDepth as IComparableFieldFilterBuilder<int>.
 */
using System;

namespace Drive2.ServiceModel.ExtendedFilter
{
    public class FieldFilterBuilder : 
        IFieldFilterBuilder,
        IFieldPresenceFilterBuilder,

        IComparableFieldFilterBuilder<int>,
        IComparableFieldFilterBuilder<long>,
        IComparableFieldFilterBuilder<DateTime>,

        IStringFieldFilterBuilder,

        ICompleteMatchField<Guid>,
        ICompleteMatchField<bool>,

        IListFieldFilterBuilder
    
    {
        /// <summary>
        /// The name is stored unchecked. Only DriveFilterEx.ByCustomField validates names, so this
        /// public constructor accepts empty or underscore-prefixed names.
        /// </summary>
        private readonly string fieldName;

        public FieldFilterBuilder(string fieldName) => this.fieldName = fieldName;

        /// <summary>
        /// These nodes carry no value, operator or occurrence condition, only the field name.
        /// </summary>
        public DriveFilterEx Present() => new DriveFilterEx(FilterNodeBuilder.FieldPresent(fieldName));
        public DriveFilterEx Absent() => new DriveFilterEx(FilterNodeBuilder.FieldAbsent(fieldName));

        /// <summary>
        /// Each call builds a new DriveFilterEx, so one builder can produce several independent
        /// filters on the same field.
        /// </summary>
        public DriveFilterEx Is(int filterValue, FilterComparableComparisonOperator comparisonOperator, FilterOccursCondition occursCondition) => 
            new DriveFilterEx(FilterNodeBuilder.IntField(fieldName, filterValue, comparisonOperator, occursCondition));

        public DriveFilterEx Is(long filterValue, FilterComparableComparisonOperator comparisonOperator, FilterOccursCondition occursCondition) => 
            new DriveFilterEx(FilterNodeBuilder.LongField(fieldName, filterValue, comparisonOperator, occursCondition));

        public DriveFilterEx Is(DateTime filterValue, FilterComparableComparisonOperator comparisonOperator, FilterOccursCondition occursCondition) => 
            new DriveFilterEx(FilterNodeBuilder.DateTimeField(fieldName, filterValue, comparisonOperator, occursCondition));

        public DriveFilterEx Is(string filterValue, FilterStringComparisonOperator comparisonOperator, FilterOccursCondition occursCondition, bool caseSensitive) => 
            new DriveFilterEx(FilterNodeBuilder.StringField(fieldName, filterValue, comparisonOperator, occursCondition, caseSensitive));


        public DriveFilterEx Is(Guid filterValue, FilterOccursCondition occursCondition) => 
            new DriveFilterEx(FilterNodeBuilder.GuidField(fieldName, filterValue, occursCondition));


        public DriveFilterEx Is(bool filterValue, FilterOccursCondition occursCondition) => 
            new DriveFilterEx(FilterNodeBuilder.BoolField(fieldName, filterValue, occursCondition));


        /// <summary>
        /// Like the string Is overload, it forwards the string operator, occurrence condition and
        /// case flag, but through FilterNodeBuilder.ListField.
        /// </summary>
        public DriveFilterEx IsInList(string filterValue, FilterStringComparisonOperator comparisonOperator, FilterOccursCondition occursCondition, bool caseSensitivity) =>
            new DriveFilterEx(FilterNodeBuilder.ListField(fieldName, filterValue, comparisonOperator, occursCondition, caseSensitivity));
    }
}
