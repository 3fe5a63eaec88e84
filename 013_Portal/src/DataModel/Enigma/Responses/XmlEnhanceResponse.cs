/*
 * Returns the enhanced XML signature as bytes.
 */
namespace Portal.DataModel.Enigma.Responses
{
    public class XmlEnhanceResponse
    {
        public byte[] EnhancedSignature { get; set; }
    }
}
