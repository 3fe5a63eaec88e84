namespace Portal.DataModel.CerberusV2
{
    /// <summary>
    /// Marks the check requests.
    /// </summary>
    public interface ICheckRequest
    {
    }
}
