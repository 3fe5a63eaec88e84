/*
 * Carries the integer leak level reported for a user's password.
 */
namespace Portal.DataModel.Auth.Responses
{
    public class GetPassLeakedLevelResponse
    {
        public int LeakedLevel { get; set; }
    }
}
