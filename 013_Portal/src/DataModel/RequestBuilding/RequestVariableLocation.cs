/*
 * Where a parameter goes in a request, with Query as zero and Cookie last.
 */
namespace Portal.DataModel.RequestBuilding
{
    /// <summary>
    /// https://swagger.io/docs/specification/describing-parameters/
    /// </summary>
    public enum RequestVariableLocation
    {
        Query = 0,
        Path,
        Body,
        Header,
        Cookie
    }
}
