/*
 * A group entity made of a Guid id and requisites, with its name kept in the "base/name"
 * requisite. The obsolete constructor chains to the JSON one, then replaces null requisites with
 * an empty set and writes the name into it. The JSON constructor accepts null requisites, and Name
 * then returns null.
 */
using System;
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Portal.Requisites
{
    public class Group : IEntity, IRequisitesEntity
    {
        [Obsolete("Use base/name requisite instead of 2nd parameter")]
        public Group(Guid id, string name, Requisites requisites)
            : this(id, requisites)
        {
            Id = id;
            // Reassigns what the chained constructor set, so a null argument becomes an empty
            // Requisites before the name is written.
            Requisites = requisites ?? new Requisites();
            // A null name leaves "base/name" untouched.
            if (name != null)
                Requisites["base/name"] = name;
        }

        [JsonConstructor]
        public Group(Guid id, Requisites requisites)
        {
            Id = id;
            Requisites = requisites;
        }

        [JsonProperty(Required = Required.Always)]
        public Guid Id { get; }

        [Obsolete("Use base/name requisite instead")]
        [JsonProperty(Required = Required.Default)]
        public string Name => Requisites?.GetValueOrNull("base/name");

        [JsonProperty(Required = Required.Default)]
        public Requisites Requisites { get; }
    }
}
