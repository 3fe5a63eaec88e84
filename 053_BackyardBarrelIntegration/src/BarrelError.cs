/*
 * Shape of an error response: a request id, a message and validation errors, where Errors starts
 * as an empty array instead of null.
 */
using System;
using System.Collections.Generic;

namespace Backyard.Barrel.Integration
{
    public class BarrelError
    {
        public string RequestId { get; set; }
        public string Message { get; set; }
        public IEnumerable<ValidationError> Errors { get; set; } = Array.Empty<ValidationError>();
    }
}
