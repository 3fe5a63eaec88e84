/*
 * Entry point that exposes the accounting calendar, production calendar and content contracts as
 * read-only properties; these match the three areas IClientSource supplies clients for.
 */
using Normativ.PublicApi.Client.Core.AccountingCalendarModel;
using Normativ.PublicApi.Client.Core.ContentModel;
using Normativ.PublicApi.Client.Core.ProductionCalendarModel;

namespace Normativ.PublicApi.Client.Core;

public interface INormativApiClient
{
    IAccountingCalendar AccountingCalendar { get; }
    IProductionCalendar ProductionCalendar { get; }
    IContentService ContentService { get; }
}
