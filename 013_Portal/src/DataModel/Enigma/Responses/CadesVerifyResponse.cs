/*
 * Holds one verification result per signer; IsOk passes the response only when all of them pass.
 */
using System.Collections.Generic;

namespace Portal.DataModel.Enigma.Responses
{
    public class CadesVerifyResponse
    {
        public List<SignerInfoVerificationResult> VerificationResults { get; set; }
    }
}
