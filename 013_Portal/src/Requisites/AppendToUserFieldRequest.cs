using System;

namespace Portal.Requisites
{
    /// <summary>
    /// Appends Value to the user's requisites field FieldName (';'-separated).
    /// </summary>
    public class AppendToUserFieldRequest
    {
        public AppendToUserFieldRequest(Guid userId, string fieldName, string value)
        {
            UserId = userId;
            FieldName = fieldName;
            Value = value;
        }

        public Guid UserId { get; }

        public string FieldName { get; }

        public string Value { get; }
    }
}
