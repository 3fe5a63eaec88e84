/*
 * Wraps a sequence so the source is read lazily and at most once, while any number of enumerations
 * replay the buffered items.
 */
using System.Collections;
using System.Collections.Generic;

namespace Talk.Platform.Common.Data.Collections {
    
    public class CachedEnumerable<T> : IEnumerable<T> {
        
        private readonly IEnumerable<T> _impl;

        public CachedEnumerable(IEnumerator<T> enumerator) {
            _impl = CachedImpl(enumerator, new List<T>());
        }
        
        public CachedEnumerable(IEnumerable<T> enumerable) : this(enumerable.GetEnumerator()) {
        }

        public IEnumerator<T> GetEnumerator() {
            return _impl.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }
        
        private static IEnumerable<T> CachedImpl(IEnumerator<T> source, List<T> buffer) {
            int pos = 0;
            while (true) {
                // All enumerators share one buffer but keep their own position; the source
                // advances only when a reader passes the end of the buffer.
                if (pos == buffer.Count) {
                    if (source.MoveNext()) {
                        buffer.Add(source.Current);
                    }
                    else {
                        yield break;
                    }
                }
                yield return buffer[pos++];
            }
        }
    }
}
