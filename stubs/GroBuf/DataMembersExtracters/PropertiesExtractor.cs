// Stand-in for GroBuf's data member extractors: which members of a type get serialized.
using System.Reflection;

namespace GroBuf.DataMembersExtracters;

public interface IDataMembersExtractor
{
    PropertyInfo[] GetMembers(Type type);
}

/// <summary>
/// Every instance property, public or not, that has both a getter and a setter, in name order.
/// </summary>
public class PropertiesExtractor : IDataMembersExtractor
{
    public PropertyInfo[] GetMembers(Type type)
    {
        return type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                   .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
                   .OrderBy(p => p.Name, StringComparer.Ordinal)
                   .ToArray();
    }
}
