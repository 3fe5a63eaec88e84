/*
 * Collects the arguments of a PaginationService page request and lets the caller add extra filters
 * and a hash evaluator. When GetPage is called, it passes all of them to the service's internal
 * GetPage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

using Backyard.Data;

using TelnoVik.Talk.Common.Pagination.HashEvaluator;

namespace TelnoVik.Talk.Common.Pagination;


public class ProtectedPageBuilder<TEntity, TMember> where TEntity : IHasPrimaryKey<string>
{
    private readonly PaginationService<TEntity> _paginationService;
    private readonly IQueryable<TEntity> _queryable;
    private readonly PageToken<TMember> _pageToken;
    private readonly int _take;
    private readonly bool _ascendingOrder;
    
    internal ProtectedPageBuilder(PaginationService<TEntity> paginationService, IQueryable<TEntity> queryable, PageToken<TMember> pageToken, int take, bool ascendingOrder)
    {
        _paginationService = paginationService;
        _queryable = queryable;
        _pageToken = pageToken;
        _take = take;
        _ascendingOrder = ascendingOrder;
    }

    /// <summary>
    /// Both stay null unless set, and are then passed to the service as null.
    /// </summary>
    private IList<Expression<Func<TEntity, bool>>>? _additionalOrFilters;
    private IHashEvaluator? _hashEvaluator;

    /// <summary>
    /// Each call replaces the earlier list and returns the same builder for chaining.
    /// </summary>
    public ProtectedPageBuilder<TEntity, TMember> WithAdditionalOrFilters(params IList<Expression<Func<TEntity, bool>>> additionalOrFilters)
    {
        _additionalOrFilters = additionalOrFilters;
        return this;
    }
    
    public ProtectedPageBuilder<TEntity, TMember> WithHashEvaluator(IHashEvaluator hashEvaluator)
    {
        _hashEvaluator = hashEvaluator;
        return this;
    }

    /// <summary>
    /// Every call sends the current settings to the service again.
    /// </summary>
    public async Task<ProtectedPage<TEntity>> GetPage() =>
        await _paginationService.GetPage(_queryable, _pageToken, _take, _ascendingOrder, _additionalOrFilters, _hashEvaluator);
}
