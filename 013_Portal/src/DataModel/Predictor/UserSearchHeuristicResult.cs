/*
 * Records which heuristic matched a user and the thumbprints involved. Equality, hashing and the
 * == and != operators look only at the user id, so results from different heuristics for the same
 * user count as equal.
 */
using System;
using System.Collections.Generic;

namespace Portal.DataModel.Predictor
{
    public class UserSearchHeuristicResult : IEquatable<UserSearchHeuristicResult>
    {
        public UserSearchHeuristicResult(
            string heuristicName,
            Guid userId,
            IList<string> thumbprints)
        {
            HeuristicName = heuristicName;
            UserId = userId;
            Thumbprints = thumbprints;
        }

        /// <summary>
        /// Private parameterless constructor that leaves all properties at their defaults.
        /// </summary>
        private UserSearchHeuristicResult()
        {
        }

        public string HeuristicName { get; }
        public Guid UserId { get; }
        public IList<string> Thumbprints { get; }

        public bool Equals(UserSearchHeuristicResult other)
        {
            if (ReferenceEquals(other, null)) return false;
            return ReferenceEquals(this, other) || UserId.Equals(other.UserId);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Exact type check, so an instance of a derived type never equals a base instance
            // through this overload.
            if (obj.GetType() != GetType()) return false;
            return Equals((UserSearchHeuristicResult) obj);
        }

        public override int GetHashCode()
        {
            return UserId.GetHashCode();
        }

        public static bool operator ==(UserSearchHeuristicResult left, UserSearchHeuristicResult right)
        {
            // Goes through object.Equals, which returns true for two nulls and false for one null
            // before it calls the override.
            return Equals(left, right);
        }

        public static bool operator !=(UserSearchHeuristicResult left, UserSearchHeuristicResult right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// A shared read-only empty list; adding to it throws NotSupportedException.
        /// </summary>
        public static readonly IList<UserSearchHeuristicResult> EmptyResults =
            new List<UserSearchHeuristicResult>().AsReadOnly();
    }
}
