/*
 * Holds a filter's field name with an optional typed value, turning values whose type the
 * supported-types flags do not allow into their ToString text.
 */
using System;
using JetBrains.Annotations;

namespace Kontur.Rest.Filter
{
    [PublicAPI]
    public class FilterField
    {
        public FilterField(string name, object value)
            : this(name, value, FilterSupportedTypes.Default)
        {
        }

        public FilterField(string name, object value, FilterSupportedTypes supportedTypes)
        {
            // A null value throws NullReferenceException here; the name-only constructor is the
            // way to have no value, and it leaves Value and Type null.
            var type = value.GetType();

            if (!supportedTypes.IsSupported(type))
            {
                value = value.ToString();
                type = typeof(string);
            }

            Name = name;
            Value = value;
            Type = type;
        }

        public FilterField(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public object Value { get; private set; }

        public Type Type { get; private set; }
    }
}
