/*
 * A concrete requisites set on RequisitesBase, either empty or built from a given string
 * dictionary.
 */
using System.Collections.Generic;
using Portal.Common;

namespace Portal.Requisites
{
    public class Requisites : RequisitesBase
    {
        public Requisites()
        { }

        public Requisites(IDictionary<string, string> dictionary)
            : base(dictionary)
        { }
    }
}
