/*
 * Compares two object graphs into a Diff by handing each pair of values to the first registered
 * type comparer that accepts both runtime types. Each comparer gets CompareInternal back as a
 * callback, so nested values recurse through the same selection. That recursion also shares one
 * per-thread depth counter, which stops runaway nesting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Talk.Platform.Common.Compare.Exception;
using Talk.Platform.Common.Compare.Model;
using Talk.Platform.Common.Compare.TypeComparers;

namespace Talk.Platform.Common.Compare {

    public class ObjectComparer : IObjectComparer {
        private readonly List<TypeComparerBase> _typeComparers;
        private const int MaxCompareDepth = 128;
        /// <summary>
        /// Kept per thread, so concurrent comparisons on different threads keep separate depths.
        /// Compare resets it to zero before each run.
        /// </summary>
        [ThreadStatic]
        private static int _compareDepth;

        public ObjectComparer() {
            _typeComparers = new List<TypeComparerBase>() {
                new PrimitiveComparer(), new PlainObjectComparer(), new CollectionComparer(), new DefaultComparer()
            };
        }

        public Diff Compare(object before, object after, CompareOptions compareOptions = null) {
            _compareDepth = 0;
            
            if(compareOptions == null) {
                compareOptions = BuildDefaultOptions();
            }

            return CompareInternal(before, after, compareOptions);
        }

        private Diff CompareInternal(object before, object after, CompareOptions compareOptions) {
            _compareDepth++;
            if (_compareDepth > MaxCompareDepth) {
                throw new LimitCompareDepthException("Достигнута максимальная глубина сравнения.");
            }

            // List order matters: First takes the earliest comparer that accepts the pair and
            // throws if none does. A null side passes a null type.
            var comparer = _typeComparers.First(c => c.CanCompare(before?.GetType(), after?.GetType()));
            var diff = comparer.Compare(before, after, compareOptions, CompareInternal);
            
            _compareDepth--;

            return diff;
        }
        private CompareOptions BuildDefaultOptions() {
            var compareOptions = new CompareOptions();
            compareOptions.NonComparablePropertyAttributes = new []{typeof(NonComparablePropertyAttribute)};

            return compareOptions;
        }
    }
}
