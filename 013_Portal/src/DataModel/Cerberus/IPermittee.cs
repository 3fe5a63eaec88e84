namespace Portal.DataModel.Cerberus
{
    /// <summary>
    /// Who receives a permission: a principal or a role.
    /// </summary>
    public interface IPermittee
    {
    }

    /// <summary>
    /// What a permission applies to.
    /// </summary>
    public interface IPermissionTarget
    {
    }
}
