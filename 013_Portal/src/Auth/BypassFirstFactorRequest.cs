/*
 * Pairs a FirstFactorType with the UserId of the user concerned.
 */
using System;

namespace Portal.Auth
{
    public class BypassFirstFactorRequest
    {
        public FirstFactorType FirstFactorType { get; set; }
        public Guid UserId { get; set; }
    }
}
