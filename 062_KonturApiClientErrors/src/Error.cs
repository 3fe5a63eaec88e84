/*
 * Describes one API error as a data contract that can nest further errors through Details and
 * InnerError, so a response can carry a tree of errors. The text form comes from AppendError: the
 * short form is only a header line, while the debug form also walks the nested errors.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Kontur.Api.Client.Errors
{
    [DataContract]
    public class Error
    {
        /// <summary>
        /// Null members are left out when serialized, since EmitDefaultValue is false.
        /// </summary>
        [DataMember(Name = "code", EmitDefaultValue = false)]
        public string Code { get; set; }
        [DataMember(Name = "message", EmitDefaultValue = false)]
        public string Message { get; set; }
        [DataMember(Name = "target", EmitDefaultValue = false)]
        public string Target { get; set; }
        [DataMember(Name = "details", EmitDefaultValue = false)]
        public ICollection<Error> Details { get; set; }
        [DataMember(Name = "context", EmitDefaultValue = false)]
        public IDictionary<string, object> Context { get; set; }
        [DataMember(Name = "innererror", EmitDefaultValue = false)]
        public Error InnerError { get; set; }
        
        public override string ToString() => ToString(false);
        public string ToString(bool isDebugLevel) => new System.Text.StringBuilder().AppendError(this, isDebugLevel).ToString();
    }
}
