/*
 * Base of the object-description hierarchy. It stores a description, turning null into an empty
 * string. Its value equality requires identical runtime types, so an ObjectInfo never equals an
 * instance of a subclass.
 */
using JetBrains.Annotations;

namespace Portal.DataModel.Cerberus.Entities
{
    public class ObjectInfo
    {
        [UsedImplicitly]
        public ObjectInfo(string description = null)
        {
            // Because null becomes empty, new ObjectInfo() and new ObjectInfo("") compare equal
            // and hash alike.
            Description = description ?? string.Empty;
        }

        public string Description { get; }

        public override string ToString()
        {
            return $"Description:{Description}";
        }

        public override bool Equals(object obj)
        {
            if(obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != GetType())
                return false;
            return Equals((ObjectInfo)obj);
        }

        public override int GetHashCode()
        {
            return Description != null ? Description.GetHashCode() : 0;
        }

        protected bool Equals(ObjectInfo other)
        {
            return Description == other.Description;
        }
    }
}
