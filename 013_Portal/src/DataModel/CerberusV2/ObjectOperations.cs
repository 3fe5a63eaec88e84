/*
 * Lists the operation names that apply to one object path.
 */
using System.Collections.Generic;

namespace Portal.DataModel.CerberusV2
{
    public class ObjectOperations
    {
        public Object Object { get; set; }
        public List<string> Operations { get; set; }
    }
}
