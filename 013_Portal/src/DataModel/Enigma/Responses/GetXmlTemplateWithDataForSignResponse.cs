/*
 * Returns an XML template as text together with SignedInfo bytes.
 */
namespace Portal.DataModel.Enigma.Responses
{
    public class GetXmlTemplateWithDataForSignResponse
    {
        public string XmlTemplate { get; set; }
        public byte[] SignedInfo { get; set; }
    }
}
