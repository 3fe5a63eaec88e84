/*
 * Holds a group id and a requisites collection, keeping the group name as the "base/name" entry of
 * that collection rather than in a field of its own. The Name property and the Requisites setter
 * both read and write that one entry.
 */
using System;
using System.Linq;

namespace Portal.Requisites
{
    public class CreateGroupRequest : IRequisitesEntity
    {
        private Requisites requisitesInternal;

        [Obsolete("Use base/name requisite instead of name parameter")]
        public CreateGroupRequest(Guid groupId, Requisites requisites, string name)
        {
            GroupId = groupId;
            // With no earlier collection the setter has nothing to carry over; a non-null name
            // then overwrites any base/name already in requisites.
            Requisites = requisites ?? new Requisites();
            if (name != null)
                Requisites["base/name"] = name;
        }

        [Newtonsoft.Json.JsonConstructor]
        public CreateGroupRequest(Guid groupId, Requisites requisites)
        {
            GroupId = groupId;
            // A null requisites stays null here, because there is no earlier name to carry over.
            Requisites = requisites;
        }

        public Guid GroupId { get; }

        [Obsolete("Use base/name requisite instead of name parameter")]
        public string Name
        {
            get => Requisites?.GetValueOrNull("base/name");
            set
            {
                if (value != null)
                {
                    if (Requisites == null)
                        Requisites = new Requisites();
                    Requisites["base/name"] = value;
                }
                else
                {
                    // Setting Name to null is the way to drop the name, since assigning a new
                    // Requisites keeps the old one.
                    if (Requisites != null && Requisites.Keys.Contains("base/name"))
                        Requisites.Remove("base/name");
                }
            }
        }

        public Requisites Requisites
        {
            get => requisitesInternal;
            set
            {
                // Keeps the old name across reassignment: old {base/name: "A"} plus new {x: 1}
                // gives {x: 1, base/name: "A"}; assigning null gives a new collection holding only
                // base/name.
                var name = requisitesInternal?.GetValueOrNull("base/name");
                requisitesInternal = value;
                if (name != null && requisitesInternal?.GetValueOrNull("base/name") == null)
                {
                    if (requisitesInternal == null)
                        requisitesInternal = new Requisites();
                    requisitesInternal["base/name"] = name;
                }
            }
        }
    }
}
