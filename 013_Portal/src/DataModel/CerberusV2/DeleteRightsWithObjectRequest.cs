/*
 * Request holding a service name and one Object, both stored as passed; there is no builder and no
 * validation.
 */
using System;
using Newtonsoft.Json;

namespace Portal.DataModel.CerberusV2
{
    public class DeleteRightsWithObjectRequest: IServiceNameRequest
    {
        public DeleteRightsWithObjectRequest(string service, Object @object)
        {
            Service = service;
            Object = @object;
        }

        public string Service { get; }
        public Object Object { get; }
    }
}
