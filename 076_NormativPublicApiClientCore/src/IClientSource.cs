/*
 * Hands out one INormativApiHttpClient per API area: accounting calendar, production calendar and
 * content.
 */
using Normativ.PublicApi.Client.Core.CoreClient;

namespace Normativ.PublicApi.Client.Core;

public interface IClientSource
{
    INormativApiHttpClient GetForAccountingCalendar();
    INormativApiHttpClient GetForProductionCalendar();
    INormativApiHttpClient GetForContentService();
}
