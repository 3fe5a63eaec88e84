namespace Portal.DataModel.Cerberus
{
    /// <summary>
    /// Narrows a permission to the one object with this name.
    /// </summary>
    public class ObjectByNameTarget : IPermissionTarget
    {
        public string ObjectName { get; set; }
    }
}
