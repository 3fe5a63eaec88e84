/*
 * Immutable operation holding a name and a description; a null description is stored as an empty
 * string.
 */
namespace Portal.DataModel.Cerberus.Entities
{
    public class Operation
    {
        public Operation(string name, string description = null)
        {
            Name = name;
            Description = description ?? string.Empty;
        }

        public string Name { get; }

        public string Description { get; }
    }
}
