/*
 * A user entity made of a Guid id and requisites. The constructor throws ArgumentNullException on
 * null requisites, and Json.NET requires both properties.
 */
using System;
using Newtonsoft.Json;

namespace Portal.Requisites
{
    [JsonObject(ItemRequired = Required.Always)]
    public class User : IEntity, IRequisitesEntity
    {
        public User(Guid id, Requisites requisites)
        {
            if (requisites == null)
                throw new ArgumentNullException("requisites");

            Id = id;
            Requisites = requisites;
        }

        public Guid Id { get; private set; }
        public Requisites Requisites { get; private set; }
    }
}
