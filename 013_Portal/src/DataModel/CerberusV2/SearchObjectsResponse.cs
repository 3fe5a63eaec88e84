/*
 * Response body with the found Object items.
 */
using System.Collections.Generic;

namespace Portal.DataModel.CerberusV2
{
    public class SearchObjectsResponse
    {
        public List<Object> Objects { get; set; }
    }
}
