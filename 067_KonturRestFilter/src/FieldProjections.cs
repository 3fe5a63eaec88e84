/*
 * Parses and represents a field projection list written as one parenthesized, comma-separated list
 * such as (id,name). TryParse checks the braces and normalizes names into a
 * FieldProjectionsParseResult. Parse turns an error result into FieldProjectionsParsingException
 * through EnsureSuccess. FieldProjections compares and hashes by the contents of its field array,
 * and ToString writes the same brace-and-comma form that TryParse reads back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using JetBrains.Annotations;
using Kontur.Rest.Filter.Extensions;

namespace Kontur.Rest.Filter
{
    [PublicAPI]
    public class FieldProjections
    {
        private static readonly char[] FieldSeparators = { ',' };

        /// <summary>
        /// Example: " (Id, Name ,) " is trimmed, passes both brace checks, splits into Id, " Name "
        /// and " ", drops the blank entry and yields id and name. Null or blank input gives the
        /// shared empty result rather than an error.
        /// </summary>
        public static FieldProjectionsParseResult TryParse(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return FieldProjectionsParseResult.Empty();
            }

            value = value.Trim();

            // TrimStart removes every leading brace, so the length difference counts them: ((a)
            // gives 2 and a) gives 0, and both are errors. Braces inside the list are not checked
            // and stay part of the field text.
            var valueWithoutOpenBrace = value.TrimStart('(');
            if (value.Length - valueWithoutOpenBrace.Length != 1)
            {
                return FieldProjectionsParseResult.Error("Open brace is missing or duplicate");
            }

            var valueWithoutCloseBrace = valueWithoutOpenBrace.TrimEnd(')');
            if (valueWithoutOpenBrace.Length - valueWithoutCloseBrace.Length != 1)
            {
                return FieldProjectionsParseResult.Error("Close brace is missing or duplicate");
            }

            IEnumerable<string> fields = valueWithoutCloseBrace
                .Split(FieldSeparators, StringSplitOptions.RemoveEmptyEntries);

            if (fields.Any(string.IsNullOrWhiteSpace))
            {
                fields = fields
                    .Where(x => !string.IsNullOrWhiteSpace(x));
            }

            // ToLower uses the current culture's casing rules.
            fields = fields
                .Select(f => f.Trim().ToLower());

            return FieldProjectionsParseResult.Success(fields.ToArray());
        }

        public static FieldProjections Parse(string value)
        {
            return TryParse(value).EnsureSuccess();
        }

        public FieldProjections(string[] fields)
        {
            if (fields == null)
            { 
                throw new ArgumentNullException("fields");
            }

            Fields = fields;
        }

        /// <summary>
        /// An array argument is reused as is; any other sequence is copied with ToArray.
        /// </summary>
        public FieldProjections(IEnumerable<string> fields)
            : this(fields as string[] ?? fields.ToArray())
        {
        }

        public string[] Fields { get; private set; }

        public bool IsEmpty { get => !Fields.Any(); }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact same runtime type, so a subclass instance never equals a base
            // instance that has the same fields.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((FieldProjections)obj);
        }

        /// <summary>
        /// Uses the element-wise hash helper to match the element-wise comparison in Equals.
        /// </summary>
        public override int GetHashCode()
        {
            if (Fields == null) return 0;

            return Fields.ElementwiseHash();
        }

        /// <summary>
        /// Writes fields without spaces, as in (id,name). With no fields the builder holds only the
        /// opening brace, nothing is trimmed and the result is (), which TryParse reads back as an
        /// empty list.
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder();

            builder.Append('(');

            foreach (var s in Fields)
            {
                builder.Append(s);
                builder.Append(',');
            }

            if (builder.Length >1)
            {
                builder.Length = builder.Length - 1;
            }

            builder.Append(')');
            return builder.ToString();
        }

        protected bool Equals(FieldProjections other)
        {
            return Fields.ElementwiseEquals(other.Fields);
        }
    }

    /// <summary>
    /// Carries either parsed projections or error text; error results also carry the shared empty
    /// projections, and a default instance has null Projections and no error.
    /// </summary>
    [PublicAPI]
    public struct FieldProjectionsParseResult
    {
        private static readonly FieldProjections EmptyFieldProjections =
            new FieldProjections(new string[] { });
        public static FieldProjectionsParseResult Empty()
        {
            return new FieldProjectionsParseResult(EmptyFieldProjections);
        }

        public static FieldProjectionsParseResult Success(string[] fields)
        {
            return new FieldProjectionsParseResult(new FieldProjections(fields));
        }

        /// <summary>
        /// Whitespace-only text passes this check, but HasError then treats it as no error.
        /// </summary>
        public static FieldProjectionsParseResult Error(string error)
        {
            if (string.IsNullOrEmpty(error))
            {
                throw new ArgumentNullException("error");
            }

            return new FieldProjectionsParseResult(EmptyFieldProjections, errorText: error);
        }

        public FieldProjectionsParseResult(FieldProjections projections, string errorText = null)
            : this()
        {
            Projections = projections;
            ErrorText = errorText;
        }

        public FieldProjections Projections { get; private set; }

        public string ErrorText { get; private set; }

        public bool HasError
        {
            get { return !string.IsNullOrWhiteSpace(ErrorText); }
        }

        /// <summary>
        /// Returns Projections only when there is no error text; otherwise it throws with the error
        /// text as the message.
        /// </summary>
        public FieldProjections EnsureSuccess()
        {
            if (HasError)
            {
                throw new FieldProjectionsParsingException(ErrorText);
            }
            return Projections;
        }
    }

    [Serializable]
    [PublicAPI]
    public class FieldProjectionsParsingException : Exception
    {
        public FieldProjectionsParsingException(string message)
            : base(message)
        {
        }

        public FieldProjectionsParsingException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Deserialization constructor for the serialization pattern that the Serializable
        /// attribute opts into.
        /// </summary>
        protected FieldProjectionsParsingException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
