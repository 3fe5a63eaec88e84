/*
 * Typed identifier for an Authorizator object: a type plus a lowercased id, parsed from and
 * printed as type, '$', id. Equality and hashing use both parts, so identifiers that differ only
 * in the case of the id compare equal. TryParse reads the type by enum name or number, while
 * ToString writes the number, so a printed identifier parses back to an equal one.
 */
using System;
using System.Text;

namespace Portal.DataModel.Authorizator
{
    /// <summary>
    /// Идентификатор любого объекта в Authorizator.
    /// </summary>
    public class Identifier
    {
        public Identifier(AuthorizatorObjectType type, string id)
        {
            Type = type;
            // Lowercasing here is what makes ids compare without regard to case; a null id throws
            // NullReferenceException.
            Id = id.ToLower();
        }

        private const char IdentifierPartsDelimiter = '$';

        public static bool TryParse(string id, out Identifier identifier)
        {
            identifier = null;

            if (string.IsNullOrEmpty(id))
            {
                return false;
            }

            // Splits at the first '$' only, so the id may itself contain '$': "2$a$b" gives type 2
            // and id "a$b".
            var splitIndex = id.IndexOf(IdentifierPartsDelimiter);
            if (splitIndex == -1)
            {
                return false;
            }

            var typeString = id.Substring(0, splitIndex);
            // Enum.TryParse without ignoreCase is case-sensitive for names and also accepts
            // numeric text, including numbers the enum does not define.
            if (!Enum.TryParse(typeString, out AuthorizatorObjectType type))
            {
                return false;
            }

            identifier = new Identifier(type, id.Substring(splitIndex + 1));
            return true;
        }

        /// <summary>
        /// Тип объекта.
        /// </summary>
        public AuthorizatorObjectType Type { get; }

        /// <summary>
        /// Идентификатор объекта.
        /// </summary>
        public string Id { get; }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((Identifier)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Mixes the type number with the id hash; unchecked lets the multiplication wrap
                // instead of throwing on overflow.
                return ((int)Type * 397) ^ (Id != null ? Id.GetHashCode() : 0);
            }
        }

        public override string ToString()
        {
            // The initial capacity is the id length plus room for the type number and delimiter;
            // the builder grows if more is needed.
            var builder = new StringBuilder(Id.Length + 5);
            builder.Append((int)Type);
            builder.Append(IdentifierPartsDelimiter);
            builder.Append(Id);
            return builder.ToString();
        }

        /// <summary>
        /// Static object.Equals returns true for two nulls, false for one null, and otherwise calls
        /// the overridden Equals.
        /// </summary>
        public static bool operator ==(Identifier left, Identifier right) => Equals(objA: left, objB: right);

        public static bool operator !=(Identifier left, Identifier right) => !Equals(objA: left, objB: right);

        protected bool Equals(Identifier other) => Type == other.Type && string.Equals(Id, other.Id);
    }
}
