/*
 * Raw sign responses carry the signature as a string; the hash variant adds nothing.
 */
namespace Portal.DataModel.Enigma.Responses
{
    public class RawSignHashResponse : RawSignResponse
    {
    }

    public class RawSignResponse
    {
        public string Signature { get; set; }
    }
}
