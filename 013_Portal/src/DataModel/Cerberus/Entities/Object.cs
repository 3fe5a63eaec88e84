/*
 * Places a named object within a service by adding ServiceName to NamedObjectInfo. Equality chains
 * down the hierarchy, so two Objects match only when their runtime type, service, name and
 * description are all the same.
 */
namespace Portal.DataModel.Cerberus.Entities
{
    public class Object : NamedObjectInfo
    {
        public Object(string name, string serviceName, string description = null)
            : base(name, description)
        {
            ServiceName = serviceName;
        }

        public string ServiceName { get; }

        public override string ToString()
        {
            return $"Service:{ServiceName}, {base.ToString()}";
        }

        protected bool Equals(Object other)
        {
            return base.Equals(other) && ServiceName == other.ServiceName;
        }

        public override bool Equals(object obj)
        {
            if(obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != GetType())
                return false;
            // The runtime types are already known to be equal here, so the cast can't fail. The
            // base comparison of name and description runs before ServiceName is compared.
            return Equals((Object) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = base.GetHashCode();
                hashCode = (hashCode * 397) ^ (ServiceName != null ? ServiceName.GetHashCode() : 0);
                return hashCode;
            }
        }
    }
}
