/*
 * Pairs a user's Guid with the services that user belongs to and the roles held in each.
 */
using System;
using System.Collections.Generic;

namespace Portal.DataModel.Cerberus
{
    public class UserModel
    {
        public Guid Id { get; set; }
        public IList<ServiceModel> Services { get; set; }
    }
}
