/*
 * Public fields that pair a phone and a code with the caller's IPAddress.
 */
using System.Net;

namespace Portal.DataModel.Auth
{
    public class PhoneApproveRequest
    {
        public string Phone;
        public string Code;

        public IPAddress Ip;
    }
}
