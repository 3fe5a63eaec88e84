/*
 * Represents an object path as a list of non-empty segments, written as text such as "/a/b", where
 * a backslash escapes '/' and '\' inside a segment. ToString joins the escaped segments after a
 * leading slash, and FromString splits such text back into segments. The two round-trip. Equality
 * and hashing compare the segment sequence in order, and Root is the path with no segments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Portal.DataModel.CerberusV2
{
    [JsonConverter(typeof(ObjectJsonConverter))]
    public class Object : IEquatable<Object>
    {
        private readonly string[] segments;

        public Object(string segment, params string[] others)
        {
            if (string.IsNullOrEmpty(segment))
                throw new ArgumentException(@"Первый сегмент не может быть пустым", nameof(segment));

            var count = 1 + (others?.Length ?? 0);

            segments = new string[count];
            segments[0] = segment;

            if (others == null)
                return;

            for (var i = 0; i < others.Length; i++)
            {
                if (string.IsNullOrEmpty(others[i]))
                    throw new ArgumentException($"Cегмент не может быть пустым. Номер сегмента '{i + 1}'", nameof(others));

                segments[i + 1] = others[i];
            }
        }

        public Object(IEnumerable<string> segments)
        {
            // ToArray runs the lazy Unescape iterator, so escape errors from FromString surface
            // here.
            this.segments = segments.ToArray();

            if (this.segments.Any(string.IsNullOrEmpty))
            {
                throw new ArgumentException(@"Должны отсутствовать пустые сегменты", nameof(segments));
            }
        }

        private Object() { segments = new string[0]; }

        /// <summary>
        /// Root and the results of FromString on "/", "" or null all have zero segments, so they
        /// compare equal.
        /// </summary>
        public static Object Root { get; } = new Object();

        public IReadOnlyList<string> Segments => segments;

        public static Object FromString(string objectName) => new Object(Unescape(objectName));

        /// <summary>
        /// For example, the segments "a/b" and "c" become "/a\/b/c", and Root becomes "/".
        /// </summary>
        public override string ToString() => "/" + string.Join("/", segments.Select(Escape));

        public bool Equals(Object other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Segments.SequenceEqual(other.Segments);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            if (obj.GetType() != GetType())
                return false;

            return Equals((Object) obj);
        }

        public override int GetHashCode()
        {
            // Order matters: for ["a","b"] the hash is (hash(a) * 397) ^ hash(b), which generally
            // differs from the hash of ["b","a"]. Root hashes to 0.
            return segments.Aggregate(0, (current, segment) => (current * 397) ^ segment.GetHashCode());
        }

        public static bool operator ==(Object left, Object right) => Equals(left, right);

        public static bool operator !=(Object left, Object right) => !Equals(left, right);

        internal static string Escape(string input) => input.Replace(@"\", @"\\").Replace(@"/", @"\/");

        internal static IEnumerable<string> Unescape(string input)
        {
            if (string.IsNullOrEmpty(input))
                yield break;

            // Each output character consumes at least one input character, so a buffer the length
            // of the input cannot overflow.
            var buffer = new char[input.Length];
            var length = 0;
            var inputPointer = 0;

            char PeekNext() => inputPointer + 1 < input.Length ? input[inputPointer + 1] : '\0';

            for (; inputPointer < input.Length; inputPointer++)
            {
                var current = input[inputPointer];

                switch (current)
                {
                    case '/':
                        // Empty pieces are skipped, so "//a/" yields only "a".
                        if (length != 0)
                            yield return new string(buffer, 0, length);

                        length = 0;

                        break;
                    case '\\':
                        var next = PeekNext();

                        char escapedChar;

                        // A trailing backslash makes PeekNext return '\0', which falls into the
                        // error branch.
                        switch (next)
                        {
                            case '/':
                            case '\\':
                                escapedChar = next;
                                break;
                            default:
                                throw new ArgumentException(
                                    $"Недопустимая последовательность в имени объекта: после '\\' должны следовать '\\' или '/'. Переданное мия '{input}', позиция ошибки {inputPointer}");
                        }

                        buffer[length++] = escapedChar;
                        // Skips the escaped character so it is not read again; for example, "a\/b"
                        // yields the single segment "a/b".
                        inputPointer++;

                        break;
                    default:
                        buffer[length++] = current;
                        break;
                }
            }

            if (length != 0)
                yield return new string(buffer, 0, length);
        }
    }
}
