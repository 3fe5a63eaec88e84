/*
 * Adds an immutable Name to ObjectInfo and extends its value equality. Two instances are equal
 * only when their runtime type, description and name all match. The hash combines the base hash
 * with the name hash, so equal instances hash alike.
 */
namespace Portal.DataModel.Cerberus.Entities
{
    public class NamedObjectInfo : ObjectInfo
    {
        public NamedObjectInfo(string name, string description = null)
            : base(description)
        {
            Name = name;
        }

        public string Name { get; }

        public override string ToString()
        {
            return $"Name:{Name}, {base.ToString()}";
        }

        public override bool Equals(object obj)
        {
            if(obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != GetType())
                return false;
            return Equals((NamedObjectInfo)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // A null name hashes as 0. The unchecked block lets the multiplication wrap
                // instead of throwing when overflow checking is on.
                return (base.GetHashCode() * 397) ^ (Name != null ? Name.GetHashCode() : 0);
            }
        }

        protected bool Equals(NamedObjectInfo other)
        {
            return base.Equals(other) && Name == other.Name;
        }
    }
}
