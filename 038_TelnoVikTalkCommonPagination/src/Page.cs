/*
 * Page of entities with unencrypted typed page tokens, either of which may be null.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

namespace TelnoVik.Talk.Common.Pagination;

[PublicAPI]
public record Page<TEntity, TField>(
    IReadOnlyCollection<TEntity> Entities,
    PageToken<TField>? NextPageToken,
    PageToken<TField>? PrevPageToken);
