/*
 * Reports a crypt task's status by its id, alongside an error message.
 */
using System;

namespace Portal.DataModel.Enigma.Responses
{
    public class CryptTaskState
    {
        public Guid Id { get; set; }

        public CryptTaskStatus Status { get; set; }

        public string ErrorMessage { get; set; }
    }
}
