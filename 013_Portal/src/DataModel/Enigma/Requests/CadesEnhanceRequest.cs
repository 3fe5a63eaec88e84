/*
 * Holds a CAdES signature stream to enhance, with the wanted CadesType defaulting to CadesT.
 */
using Portal.DataModel.Enigma.Common;

namespace Portal.DataModel.Enigma.Requests
{
    public class CadesEnhanceRequest
    {
        public System.IO.Stream Signature { get; set; }
        public CadesType DesirableCadesType { get; set; } = CadesType.CadesT;
    }
}
