/*
 * Names a requisite and the value to append to it.
 */
namespace Portal.DataModel.Requisites.Requests.Append
{
    public class AppendRequest
    {
        public string RequisiteName { get; set; }
        public string ValueToAppend { get; set; }
    }
}
