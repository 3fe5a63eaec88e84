namespace Portal.DataModel.CerberusV2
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
