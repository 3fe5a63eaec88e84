/*
 * Maps the supported CLR types to the model's TypeCode enum; any other type, such as List<int> or
 * int?, throws NotSupportedException.
 */
using System;
using System.Collections.Generic;

namespace Drive2.ServiceModel
{
    public static class TypeExtensions
    {
        public static TypeCode ToTypeCode(this Type type)
        {
            if (type == typeof(int)) return TypeCode.Int;
            if (type == typeof(long)) return TypeCode.Long;
            if (type == typeof(Guid)) return TypeCode.Guid;
            if (type == typeof(string)) return TypeCode.String;
            if (type == typeof(DateTime)) return TypeCode.Datetime;
            if (type == typeof(bool)) return TypeCode.Bool;
            // Only the exact List<string> type matches; IReadOnlyList<string> or a subclass falls
            // through to the exception.
            if (type == typeof(List<string>)) return TypeCode.List;
            throw new NotSupportedException();
        }
    }
}
