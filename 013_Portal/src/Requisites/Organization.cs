/*
 * An organization entity: a Guid id and a requisites set. The constructor throws
 * ArgumentNullException on null requisites, and Json.NET requires both properties.
 */
using System;
using Newtonsoft.Json;

namespace Portal.Requisites
{
    [JsonObject(ItemRequired = Required.Always)]
    public class Organization : IEntity, IRequisitesEntity
    {
        public Organization(Guid id, Requisites requisites)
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
