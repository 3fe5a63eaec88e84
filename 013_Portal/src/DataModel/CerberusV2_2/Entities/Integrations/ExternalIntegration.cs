/*
 * Pairs an external target with the Cerberus target it is linked to; both references are stored as
 * passed, null included, and cannot be replaced afterwards.
 */
using Portal.DataModel.CerberusV2_2.Entities.Integrations.CerberusTarget;
using Portal.DataModel.CerberusV2_2.Entities.Integrations.ExternalTarget;

namespace Portal.DataModel.CerberusV2_2.Entities.Integrations
{
    public class ExternalIntegration
    {
        public ExternalIntegration(IExternalTarget externalTarget, ICerberusTarget cerberusTarget)
        {
            ExternalTarget = externalTarget;
            CerberusTarget = cerberusTarget;
        }

        public IExternalTarget ExternalTarget { get; }

        public ICerberusTarget CerberusTarget { get; }
    }
}
