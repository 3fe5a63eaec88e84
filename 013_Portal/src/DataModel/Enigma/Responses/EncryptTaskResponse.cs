/*
 * Returns the created task id and a URI for its result.
 */
using System;

namespace Portal.DataModel.Enigma.Responses
{
    public class EncryptTaskResponse
    {
        public Guid TaskId { get; set; }
        public string ResultUri { get; set; }
    }
}
