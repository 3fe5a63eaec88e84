/*
 * Pages an IQueryable with encrypted cursor tokens. CreatePageToken decodes the client's token
 * string, or builds a first-page token with the caller's uniqueness flag when the string is empty.
 * GetPage runs the query through the GetPage extension, encrypts the returned next and previous
 * tokens, and turns any InvalidOperationException into a BadRequestException. CreatePageBuilder
 * offers the same call with additional filters and a hash evaluator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

using Backyard.Data;

using JetBrains.Annotations;

using Microsoft.Extensions.Logging;

using Talk.Platform.Common.Encryption;
using TelnoVik.Talk.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;
using Talk.Platform.Common.Helpers;
using TelnoVik.Talk.Common.Pagination.Extensions;
using TelnoVik.Talk.Common.Pagination.HashEvaluator;

namespace TelnoVik.Talk.Common.Pagination;

[PublicAPI]
public class PaginationService<TEntity>(IEncryptionService encryptionService) : IPaginationService<TEntity>
    where TEntity : IHasPrimaryKey<string>
{
    public PageToken<TMember> CreatePageToken<TMember>(string pageTokenStr, Expression<Func<TEntity, TMember>> memberSelector, bool memberIsUnique)
    {
        if (string.IsNullOrEmpty(pageTokenStr))
            return PageToken<TMember>.Create(memberSelector, memberIsUnique);
        // Tokens that fail to decrypt, or that name a different member, are rejected as bad
        // requests.
        var pageToken = encryptionService.UnprotectValue<PageToken<TMember>>(pageTokenStr) ?? throw CreateBadRequestException();
        if (ExpressionHelper.GetMemberName(memberSelector) != pageToken.MemberName)
            throw CreateBadRequestException();

        return pageToken;
    }

    /// <summary>
    /// Runs without additional filters or a hash evaluator.
    /// </summary>
    public async Task<ProtectedPage<TEntity>> GetPage<TMember>(IQueryable<TEntity> queryable, PageToken<TMember> pageToken, int take, bool ascendingOrder) =>
        await GetPage(queryable, pageToken, take, ascendingOrder, null, null);

    public ProtectedPageBuilder<TEntity, TMember> CreatePageBuilder<TMember>(IQueryable<TEntity> queryable, PageToken<TMember> pageToken, int take, bool ascendingOrder) =>
        new(this, queryable, pageToken, take, ascendingOrder);
    
    internal async Task<ProtectedPage<TEntity>> GetPage<TMember>(IQueryable<TEntity> queryable, PageToken<TMember> pageToken, int take, bool ascendingOrder, IList<Expression<Func<TEntity, bool>>>? filters, IHashEvaluator? hashEvaluator)
    {
        try
        {
            // Filtering, ordering and token creation happen in the extension; this method only
            // encrypts the tokens it gets back.
            var page = await queryable.GetPage(pageToken, take, ascendingOrder, filters, hashEvaluator);
            var nextPageToken = page.NextPageToken is not null ? encryptionService.ProtectValue(page.NextPageToken) : null;
            var prevPageToken = page.PrevPageToken is not null ? encryptionService.ProtectValue(page.PrevPageToken) : null;
            
            return new ProtectedPage<TEntity>(page.Entities, nextPageToken, prevPageToken);
        }
        catch (InvalidOperationException e)
        {
            // Any InvalidOperationException from the query or paging reaches the client as an
            // invalid-token bad request, with the original kept as inner exception.
            throw CreateBadRequestException(e);
        }
    }

    private static BadRequestException CreateBadRequestException(Exception? innerException = null) =>
        new(global::Talk.Platform.Common.ErrorCodes.ErrorCodes.Common.InvalidPageToken, ErrorMessage, LogLevel.Warning, innerException, ErrorMessage);

    private const string ErrorMessage = "Невалидный pageToken";
}
