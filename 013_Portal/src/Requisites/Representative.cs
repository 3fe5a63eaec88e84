/*
 * A representative links a user to an organization, identified by a RepresentativeId built from
 * both Guids. Unlike User and Organization, it does not implement IEntity. Both constructors
 * reject null requisites, and the obsolete properties read through to Id.
 */
using System;
using Newtonsoft.Json;

namespace Portal.Requisites
{
    [JsonObject(ItemRequired = Required.Always)]
    public class Representative : IRequisitesEntity
    {
        [JsonConstructor]
        public Representative(RepresentativeId id, Requisites requisites)
        {
            if (requisites == null)
                throw new ArgumentNullException("requisites");

            Id = id;
            Requisites = requisites;
        }

        public Representative(Guid userId, Guid organizationId, Requisites requisites)
            : this(new RepresentativeId(userId, organizationId), requisites)
        {}

        [Obsolete("Will be removed 27.05.2018")]
        public Guid UserId => Id.UserId;

        [Obsolete("Will be removed 27.05.2018")]
        public Guid OrganizationId => Id.OrganizationId;

        public Requisites Requisites { get; private set; }

        public RepresentativeId Id { get; }
    }

    /// <summary>
    /// RepresentativeId does not override Equals, so two ids with the same Guids compare by
    /// reference.
    /// </summary>
    public class RepresentativeId
    {
        public RepresentativeId(Guid userId, Guid organizationId)
        {
            UserId = userId;
            OrganizationId = organizationId;
        }

        public Guid UserId { get; }

        public Guid OrganizationId { get; }
    }
}
