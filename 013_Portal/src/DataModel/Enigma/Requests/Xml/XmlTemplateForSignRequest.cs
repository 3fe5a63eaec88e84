/*
 * Adds nothing to SignXmlRequestBase and reuses all of its fields.
 */
namespace Portal.DataModel.Enigma.Requests.Xml
{
    public class XmlTemplateForSignRequest : SignXmlRequestBase
    {
    }
}
