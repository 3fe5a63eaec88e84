/*
 * Carries an XML signature stream to be enhanced.
 */
using System.IO;

namespace Portal.DataModel.Enigma.Requests.Xml
{
    public class XmlEnhanceRequest
    {
        public Stream Signature { get; set; }
    }
}
