/*
 * Wraps one list of allowed operation names.
 */
using System.Collections;
using System.Collections.Generic;

namespace Portal.DataModel.Cerberus
{
    public class ObjectOperations
    {
        public IList<string> AllowedOperations { get; set; }
    }
}
