/*
 * BillRequest wraps one Bill in a public field, which Json.NET writes under the name "bill".
 */
using Portal.DataModel.Heracles.Entities;

namespace Portal.DataModel.Heracles.Requests
{
    public class BillRequest
    {
        public Bill bill;
    }
}
