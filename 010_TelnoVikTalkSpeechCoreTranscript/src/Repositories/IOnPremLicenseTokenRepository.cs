/*
 * Repository for OnPremLicenseToken documents that adds one save method taking an installation id
 * and a token, both strings like the entity's Id and Token.
 */
using System.Threading.Tasks;
using TelnoVik.Talk.MongoDb.Extensions;
using TelnoVik.Talk.SpeechCore.Transcript.Entities.OnPrem;

namespace TelnoVik.Talk.SpeechCore.Transcript.Repositories;

public interface IOnPremLicenseTokenRepository : IExtendedRepository<OnPremLicenseToken>
{
    Task SaveSingleAsync(string installationId, string token);
}
