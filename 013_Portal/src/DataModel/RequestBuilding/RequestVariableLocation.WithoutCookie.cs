/*
 * The locations a request parameter can occupy, with no cookie member.
 */
namespace Portal.DataModel.RequestBuilding
{
    public enum RequestVariableLocation
    {
        Header,
        Query,
        Body,
        Path
    }
}
