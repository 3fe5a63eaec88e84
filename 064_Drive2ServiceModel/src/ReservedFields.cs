/*
 * Names of reserved fields used in documents and requests. Every name except ExpiresAt starts with
 * an underscore.
 */
namespace Drive2.ServiceModel
{
    public static class ReservedFields
    {
        public const string CreatedAt = "_createdAt";
        public const string UpdatedAt = "_updatedAt";
        /// <summary>
        /// This value begins with "====" instead of an underscore, so a test for a leading
        /// underscore does not match it.
        /// </summary>
        public const string ExpiresAt = "====expiresAt";
        public const string NewExpiryTime = "_newEt";
        public const string GcTriggerTime = "_gcTriggerTime";
        public const string ContentType = "_contentType";
        public const string ContentCoordinates = "_kcoordinates";
        public const string Hashes = "_hashes";
        public const string AuthPlusOperands = "_authPlusOperands";
        public const string AuthMinusOperands = "_authMinusOperands";
        public const string Depth = "_depth";
        public const string Roles = "_roles";
        public const string UploadLocationField = "_uploadLocation";
        public const string PathFieldName = "_path";
        public const string LengthField = "_length";
        public const string ReplfaceIfExists = "_replaceIfExists";
        public const string Recursive = "_recursive";
        public const string NodeIds = "_nodeIds";
        public const string DocumentField = "_document";
        /// <summary>
        /// ExpiryRecordId maps to the generic name "_id".
        /// </summary>
        public const string ExpiryRecordId = "_id";
        public const string PartialOperationType = "_potype";
        /// <summary>
        /// These two values are all lower-case, unlike the camel-cased names around them.
        /// </summary>
        public const string FieldsToDelete = "_fieldstodelete";
        public const string FieldsToAddOrUpdate = "_fieldstoaddorupdate";
        /// <summary>
        /// "_filter" and "_filterEx" are separate keys, so the plain filter and the extended filter
        /// never share a field.
        /// </summary>
        public const string Filter = "_filter";
        public const string ExtendedFilter = "_filterEx";
        public const string HashingEnabled = "_hashingEnabled";
        public const string UploadServiceMaxSize = "_uploadServiceMaxSize";
        public const string DocumentToPatchCreatedAt = "_docToPatchCreatedAt";
    }
}
