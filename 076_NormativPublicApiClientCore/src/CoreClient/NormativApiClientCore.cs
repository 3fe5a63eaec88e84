/*
 * Exposes the four API services of the client, each built on first access from an HTTP client
 * taken from the supplied client source. The constructor only registers factories, so no client
 * source method runs until a property is read.
 */
using System;
using Normativ.PublicApi.Client.Core.AccountingCalendarModel;
using Normativ.PublicApi.Client.Core.ContentModel;
using Normativ.PublicApi.Client.Core.ProductionCalendarModel;
using Normativ.PublicApi.Client.Core.SearchModel;

namespace Normativ.PublicApi.Client.Core.CoreClient
{
    public class NormativApiClientCore : INormativApiClient
    {
        /// <summary>
        /// Protected, so instances come only from derived classes that supply the client source.
        /// </summary>
        protected NormativApiClientCore(IClientSource clientSource)
        {
            accountingCalendar = new Lazy<IAccountingCalendar>(()
                => new AccountingCalendar(clientSource.GetForAccountingCalendar()));

            productionCalendar = new Lazy<IProductionCalendar>(()
                => new ProductionCalendar(clientSource.GetForProductionCalendar()));

            contentService = new Lazy<IContentService>(()
                => new ContentService(clientSource.GetForContentService()));

            searchService = new Lazy<ISearchService>(()
                => new SearchService(clientSource.GetForContentService()));
        }

        public IAccountingCalendar AccountingCalendar => accountingCalendar.Value;

        public IProductionCalendar ProductionCalendar => productionCalendar.Value;

        public IContentService ContentService => contentService.Value;

        public ISearchService SearchService => searchService.Value;

        /// <summary>
        /// Each Lazy uses the default thread-safe mode, so concurrent first reads still build one
        /// service instance that every later read returns.
        /// </summary>
        private readonly Lazy<IAccountingCalendar> accountingCalendar;
        private readonly Lazy<IProductionCalendar> productionCalendar;
        private readonly Lazy<IContentService> contentService;
        private readonly Lazy<ISearchService> searchService;

    }
}
