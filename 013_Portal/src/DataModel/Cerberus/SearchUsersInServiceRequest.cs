/*
 * Paged user search by service and role. By default it takes 100 items and skips none.
 */
namespace Portal.DataModel.Cerberus
{
    public class SearchUsersInServiceRequest : IPaginationRequest
    {
        public string Service { get; set; }
        public string Role { get; set; }

        public int Take { get; set; } = 100;
        public int Skip { get; set; } = 0;
    }
}
