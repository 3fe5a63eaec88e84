using System;

namespace Drive2.ServiceModel.ExtendedFilter
{
    /// <summary>
    /// Every filter a custom field allows; the field's type picks the Is overload.
    /// </summary>
    public interface IFieldFilterBuilder :
        IFieldPresenceFilterBuilder,
        IComparableFieldFilterBuilder<int>,
        IComparableFieldFilterBuilder<long>,
        IComparableFieldFilterBuilder<DateTime>,
        IStringFieldFilterBuilder,
        ICompleteMatchField<Guid>,
        ICompleteMatchField<bool>,
        IListFieldFilterBuilder
    {
    }
}
