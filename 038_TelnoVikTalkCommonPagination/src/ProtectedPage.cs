/*
 * Page returned to callers, with next and previous tokens as encrypted strings or null.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

namespace TelnoVik.Talk.Common.Pagination;

[PublicAPI]
public record ProtectedPage<TEntity>(
    IReadOnlyCollection<TEntity> Entities,
    string? NextPageToken,
    string? PrevPageToken);
