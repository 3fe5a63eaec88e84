/*
 * Defines requisite names for session state in three static classes, one per prefix: auxiliary/,
 * base/ and soc/. Each class builds a RequisiteNames once in its static constructor from its own
 * type, and its getters answer from that object. In each class, GetAllRequisites returns the same
 * sequence as the class's single specific getter.
 */
using System.Collections.Generic;

using Portal.Requisites;

namespace Portal.Auth
{
    public static class SessionStateAuxiliaryRequisites
    {
        public const string CommonPrefix = "auxiliary/";
        private static readonly RequisiteNames RequisiteNames;

        /// <summary>
        /// Runs before the first use of a getter. Reading one of the consts does not run it,
        /// because const values are compiled into the calling code.
        /// </summary>
        static SessionStateAuxiliaryRequisites()
        {
            RequisiteNames = RequisiteNames.GetFromConstsOf(typeof(SessionStateAuxiliaryRequisites));
        }

        [UserAttribute]
        public const string BaseRequisitesEditedBy = "auxiliary/base-edited-by";
        [UserAttribute]
        public const string BaseRequisitesEditedAt = "auxiliary/base-last-edited-at";

        public static IEnumerable<string> GetUserRequisites() => RequisiteNames.UserRequisites;
        public static IEnumerable<string> GetAllRequisites() => GetUserRequisites();
    }

    public static class SessionStateBaseRequisites
    {
        public const string CommonPrefix = "base/";
        private static readonly RequisiteNames RequisiteNames;

        static SessionStateBaseRequisites()
        {
            RequisiteNames = RequisiteNames.GetFromConstsOf(typeof(SessionStateBaseRequisites));
        }

        /// <summary>
        /// Every name here begins with CommonPrefix; for example, Inn is "base/" followed by "inn".
        /// </summary>
        [Session]
        public const string Inn = "base/inn";
        [Session]
        public const string Kpp = "base/kpp";
        [Session]
        public const string BillingAccountId = "base/billingaccount";
        [Session]
        public const string ConfirmationGroup = "base/checker/conf-group-id";
        [Session]
        public const string SessionType = "base/session-type";

        /// <summary>
        /// Both getters return the RequisiteNames sequence built by the static constructor, so
        /// GetAllRequisites and GetSessionRequisites give the same names.
        /// </summary>
        public static IEnumerable<string> GetSessionRequisites() => RequisiteNames.SessionRequisites;
        public static IEnumerable<string> GetAllRequisites() => GetSessionRequisites();
    }

    public static class SessionStateSecurityOfficerCabinetRequisites
    {
        public const string CommonPrefix = "soc/";
        private static readonly RequisiteNames RequisiteNames;

        static SessionStateSecurityOfficerCabinetRequisites()
        {
            RequisiteNames = RequisiteNames.GetFromConstsOf(typeof(SessionStateSecurityOfficerCabinetRequisites));
        }

        [UserAttribute]
        public const string OrganizationId = "soc/org-id";

        public static IEnumerable<string> GetUserRequisites() => RequisiteNames.UserRequisites;
        public static IEnumerable<string> GetAllRequisites() => GetUserRequisites();
    }
}
