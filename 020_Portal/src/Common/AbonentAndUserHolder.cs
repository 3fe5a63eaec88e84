/*
 * Mutable holder that pairs an AbonId Guid with a UserId Guid.
 */
using System;

namespace Portal.Common
{
    public class AbonentAndUserHolder
    {
        public Guid AbonId { get; set; }
        public Guid UserId { get; set; }
    }
}
