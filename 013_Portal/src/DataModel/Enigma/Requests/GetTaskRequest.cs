/*
 * Identifies the task to look up by its Guid.
 */
using System;

namespace Portal.DataModel.Enigma.Requests
{
    public class GetTaskRequest
    {
        public Guid TaskId { get; set; }
    }
}
