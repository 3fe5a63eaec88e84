/*
 * Builds the MongoDB filter for whiteboard searches from a search request, on top of a generic
 * search service that receives the whiteboard repository and logger. It ANDs the request-derived
 * conditions into one common filter, then ORs one branch per search-term filter, each ANDed with
 * that common filter.
 */
using Microsoft.Extensions.Logging;
using MongoDB.Driver;
using TelnoVik.Talk.Resources.Extensions;
using TelnoVik.Talk.Search;
using TelnoVik.Talk.Whiteboards.Entities;
using TelnoVik.Talk.Whiteboards.Extensions;
using TelnoVik.Talk.Whiteboards.Models;
using TelnoVik.Talk.Whiteboards.Repositories;

namespace TelnoVik.Talk.Whiteboards.Services
{
    public class WhiteboardsSearchService : SearchService<WhiteboardSearchRequest, Whiteboard>, IWhiteboardsSearchService
    {
        public WhiteboardsSearchService(IWhiteboardRepository repository, ILogger<WhiteboardsSearchService> logger)
            : base(repository, logger)
        {
        }

        protected override IEnumerable<FilterDefinition<Whiteboard>> GetSearchFilters(WhiteboardSearchRequest request)
        {
            var whiteboardsFilter = request.ApplyDomainFilter<Whiteboard>();
            var removedFilter = request.ApplyRemovedFilter<Whiteboard>();
            var membershipFilter = request.ApplyMembershipFilter();
            var createdByUserStateFilter = request.ApplyCreatedByUserStateFilter();
            var keysConsiderationFilter = request.ApplyKeysConsiderationFilter();
            var keysExcludeFilter = request.ApplyKeysExcludeFilter();
            var blockStateFilter = request.ApplyBlockStateFilter();
            // Every condition is combined with AND, so a document must satisfy all of them.
            var commonFilter = whiteboardsFilter
                               & removedFilter
                               & membershipFilter
                               & createdByUserStateFilter
                               & keysConsiderationFilter
                               & keysExcludeFilter
                               & blockStateFilter;
            var searchTermFilters = request.ApplySearchTermFilters().ToList();

            // With no search-term filters, only the common conditions apply.
            if (searchTermFilters.Count == 0)
                return new[] {commonFilter};

            // For terms A and B this yields (common & A) | (common & B), so the common conditions
            // hold in every branch.
            FilterDefinition<Whiteboard>? filter = null;
            foreach (var searchTermFilter in searchTermFilters)
            {
                if (filter == null)
                    filter = commonFilter & searchTermFilter;
                else
                    filter |= commonFilter & searchTermFilter;
            }

            // The list is non-empty here, so the loop has assigned filter.
            return new[] {filter!};
        }
    }
}
