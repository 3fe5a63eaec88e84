/*
 * Defines string keys under the "auxiliary/" prefix for creation, editing and version metadata.
 * AllRequisites exposes the list that CertificatesRequisitesNames builds by reflection over this
 * type's public constants.
 */
using System;
using System.Collections.Generic;

using Portal.DataModel.Certificates.Constants.Attributes;

namespace Portal.DataModel.Certificates.Constants
{
    public static class CertificatesAuxiliaryRequisites
    {
        private const string AuxiliaryPrefix = "auxiliary/";

        /// <summary>
        /// Has the same value as CreatedByService, so AllRequisites holds that string twice,
        /// because obsolete fields are still public constants; EditedBy and EditedByService pair up
        /// the same way.
        /// </summary>
        [Obsolete("Use CreatedByService and CreatedByUser instead")]
        public const string CreatedBy = AuxiliaryPrefix + "created-by-service";

        [Obsolete("Use EditedByService and EditedByUser instead")]
        public const string EditedBy = AuxiliaryPrefix + "edited-by-service";

        public const string CreatedByService = AuxiliaryPrefix + "created-by-service";

        public const string CreatedByUser = AuxiliaryPrefix + "created-by-user";

        public const string EditedByService = AuxiliaryPrefix + "edited-by-service";

        public const string EditedByUser = AuxiliaryPrefix + "edited-by-user";

        public const string CreatedAt = AuxiliaryPrefix + "created-at";

        public const string EditedAt = AuxiliaryPrefix + "edited-at";

        public const string Version = AuxiliaryPrefix + "version";

        private static readonly CertificatesRequisitesNames Names;

        /// <summary>
        /// None of these fields carry marker attributes, so only the AllRequisites list of Names
        /// gets filled.
        /// </summary>
        static CertificatesAuxiliaryRequisites()
        {
            Names = CertificatesRequisitesNames.CreateFromType(typeof(CertificatesAuxiliaryRequisites));
        }

        public static IEnumerable<string> AllRequisites => Names.AllRequisites;
    }
}
