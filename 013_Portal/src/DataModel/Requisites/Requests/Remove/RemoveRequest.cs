/*
 * Names a requisite and the value to remove from it.
 */
namespace Portal.DataModel.Requisites.Requests.Remove
{
    public class RemoveRequest
    {
        public string RequisiteName { get; set; }
        public string ValueToRemove { get; set; }
    }
}
