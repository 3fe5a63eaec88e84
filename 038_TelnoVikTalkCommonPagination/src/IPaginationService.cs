/*
 * Defines paging for entities with string primary keys. A token string is parsed into a PageToken
 * for a chosen member and uniqueness flag. That token, with a query, a size and a direction, then
 * yields a ProtectedPage directly, or a ProtectedPageBuilder built from the same inputs.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Backyard.Data;
using Microsoft.Extensions.DependencyInjection;
using TelnoVik.Talk.Common.Pagination.Extensions;
using TelnoVik.Talk.Common.Pagination.HashEvaluator;

namespace TelnoVik.Talk.Common.Pagination;

public interface IPaginationService<TEntity>
    where TEntity : IHasPrimaryKey<string>
{
    PageToken<TMember> CreatePageToken<TMember>(
        string pageTokenStr,
        Expression<Func<TEntity, TMember>> memberSelector,
        bool memberIsUnique);

    Task<ProtectedPage<TEntity>> GetPage<TMember>(IQueryable<TEntity> queryable, PageToken<TMember> pageToken, int take, bool ascendingOrder);

    ProtectedPageBuilder<TEntity, TMember> CreatePageBuilder<TMember>(IQueryable<TEntity> queryable, PageToken<TMember> pageToken, int take, bool ascendingOrder);
}
