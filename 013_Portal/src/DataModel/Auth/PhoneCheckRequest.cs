/*
 * Public fields for a phone check: number, optional Ttl, caller IP and SMS template.
 */
using System.Net;

namespace Portal.DataModel.Auth
{
    public class PhoneCheckRequest
    {
        public string Phone;
        public long? Ttl;

        public IPAddress Ip;

        public string SmsTemplate;
    }
}
