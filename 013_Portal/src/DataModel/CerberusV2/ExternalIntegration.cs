/*
 * Pairs an external target with the Cerberus target id it maps to. Both are set once in the
 * constructor and exposed read-only.
 */
using System;
using Newtonsoft.Json;

namespace Portal.DataModel.CerberusV2
{
    [Obsolete("Используйте модуль " + nameof(Portal) + "." + nameof(DataModel) + "." + nameof(CerberusV2_2))]
    public class ExternalIntegration
    {
        public ExternalIntegration(IExternalTarget externalTarget, ICerberusTargetId cerberusTarget)
        {
            ExternalTarget = externalTarget;
            CerberusTarget = cerberusTarget;
        }

        public IExternalTarget ExternalTarget { get; }

        public ICerberusTargetId CerberusTarget { get; }
    }
}
