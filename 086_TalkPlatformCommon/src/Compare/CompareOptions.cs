/*
 * Holds comparison settings; the attribute list starts empty, so it is never null.
 */
using System;

namespace Talk.Platform.Common.Compare {

    public class CompareOptions {
        public CompareOptions() {
            NonComparablePropertyAttributes = Array.Empty<Type>();
        }

        public Type[] NonComparablePropertyAttributes { get; set; }
    }
}
