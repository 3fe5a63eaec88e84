/*
 * XML canonicalization choices: None = 0, then four methods numbered 1 to 4, with and without
 * comments.
 */
namespace Portal.DataModel.Enigma.Requests
{
    public enum CanonicalizationMethod
    {
        None = 0,
        XmlDsigCanonicalizationUrl = 1,
        XmlDsigCanonicalizationWithCommentsUrl = 2,
        XmlDsigExcC14NTransformUrl = 3,
        XmlDsigExcC14NWithCommentsTransformUrl = 4
    }
}
