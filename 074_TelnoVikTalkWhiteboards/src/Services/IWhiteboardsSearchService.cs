/*
 * Runs a board search request and returns either the matching boards or only their count.
 */
using System.Threading.Tasks;
using TelnoVik.Talk.Search;
using TelnoVik.Talk.Whiteboards.Entities;
using TelnoVik.Talk.Whiteboards.Models;

namespace TelnoVik.Talk.Whiteboards.Services;

public interface IWhiteboardsSearchService
{
    Task<SearchResult<Whiteboard>> Get(WhiteboardSearchRequest request);
    Task<long> Count(WhiteboardSearchRequest request);
}
