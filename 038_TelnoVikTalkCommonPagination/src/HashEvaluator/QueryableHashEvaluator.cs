/*
 * Derives a version string by hashing the query's ToString text, so queries with the same text
 * give the same hash.
 */
using System.Linq;

using JetBrains.Annotations;

using Talk.Platform.Common.Extensions;

namespace TelnoVik.Talk.Common.Pagination.HashEvaluator;

[PublicAPI]
public class QueryableHashEvaluator<TEntity>(IQueryable<TEntity> queryable) : IHashEvaluator
{
    public string Evaluate() => queryable.ToString().ToHashString();
}
