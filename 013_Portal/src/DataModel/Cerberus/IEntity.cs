namespace Portal.DataModel.Cerberus
{
    /// <summary>
    /// Marks the named entities a service configures (services, roles).
    /// </summary>
    public interface IEntity
    {
    }
}
