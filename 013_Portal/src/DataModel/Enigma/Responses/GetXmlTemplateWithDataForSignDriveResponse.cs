/*
 * Returns an XML template URI together with SignedInfo bytes.
 */
namespace Portal.DataModel.Enigma.Responses
{
    public class GetXmlTemplateWithDataForSignDriveResponse
    {
        public string XmlTemplateUri { get; set; }
        public byte[] SignedInfo { get; set; }
    }
}
