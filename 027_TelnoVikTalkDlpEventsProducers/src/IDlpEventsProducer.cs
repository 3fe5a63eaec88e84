/*
 * Contract for publishing DLP events, either awaited through Produce or started in the background
 * through RunProduce.
 */
using System.Threading.Tasks;
using TelnoVik.Talk.Dlp.Common.Models;
using TelnoVik.Talk.Dlp.Common.Models.Vcs;

namespace TelnoVik.Talk.Dlp.EventsProducers;

public interface IDlpEventsProducer
{
    Task Produce<T>(DlpSendRequirement requirement, T @event)
        where T : DlpEventBase, new();

    void RunProduce<T>(DlpSendRequirement requirement, T @event)
        where T : DlpEventBase, new();
}
