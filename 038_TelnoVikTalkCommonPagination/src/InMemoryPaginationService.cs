/*
 * Pages an in-memory sequence with encrypted cursor tokens. CreatePageToken turns the client's
 * token string into a PageToken, or into a first-page token when the string is empty. GetPage then
 * uses that token to filter, sort and cut the sequence, and encrypts fresh next and previous
 * tokens for the result. Only unique sort members are supported, and a later token is accepted
 * only while the version from the optional hash evaluator matches the one it was issued with.
 * Invalid tokens reach the caller as BadRequestException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using JetBrains.Annotations;

using Microsoft.Extensions.Logging;

using Talk.Platform.Common.Encryption;
using TelnoVik.Talk.Common.ErrorCodes;
using TelnoVik.Talk.Common.Exceptions;
using Talk.Platform.Common.Helpers;
using TelnoVik.Talk.Common.Pagination.HashEvaluator;

namespace TelnoVik.Talk.Common.Pagination;

[PublicAPI]
public class InMemoryPaginationService<TEntity>
{
    public InMemoryPaginationService(IEncryptionService encryptionService) => _encryptionService = encryptionService;

    public PageToken<TMember> CreatePageToken<TMember>(string pageTokenStr, Expression<Func<TEntity, TMember>> memberSelector)
    {
        // A null or empty string starts paging from the top; the token is marked unique because
        // GetPage accepts only unique members.
        if (string.IsNullOrEmpty(pageTokenStr))
            return PageToken<TMember>.Create(memberSelector, true);
        // A string that does not decrypt to a token, or a token issued for a different member, is
        // rejected as a bad request.
        var pageToken = _encryptionService.UnprotectValue<PageToken<TMember>>(pageTokenStr) ?? throw CreateBadRequestException();
        if (ExpressionHelper.GetMemberName(memberSelector) != pageToken.MemberName)
            throw CreateBadRequestException();

        return pageToken;
    }
    
    public ProtectedPage<TEntity> GetPage<TMember>(
        IEnumerable<TEntity> entities,
        PageToken<TMember> pageToken,
        Expression<Func<TEntity, TMember>> memberSelector,
        int take,
        bool ascendingOrder = true,
        IHashEvaluator? hashEvaluator = null)
    {
        try
        {
            // Without an evaluator the version is a fixed value, so the check below can then never
            // detect a changed query.
            var version = hashEvaluator?.Evaluate() ?? string.Empty;

            if (!pageToken.MemberIsUnique)
                throw new InvalidOperationException("In-memory пагинация поддерживает только уникальные поля");

            // First-page tokens carry no version and skip this check.
            if (!pageToken.IsFirst && version != pageToken.Version) // pageToken не является первой и версия в нем не соответствует запросу
                throw new InvalidOperationException("Текущий PageToken не соответствует запросу");

            var func = memberSelector.Compile();

            // Moving back flips the sort so the items just before the token come first; after
            // trimming they are reversed into display order.
            if (pageToken.IsPrev)
                ascendingOrder = !ascendingOrder;

            // One extra item is fetched to tell whether another page exists; ToList is needed
            // because the list is trimmed and reversed below.
            var selectItems = ApplyPageTokenFilter(entities, pageToken, func, ascendingOrder)
                .Order(func, ascendingOrder)
                .Take(take + 1)
                .ToList();

            // True when no item lies beyond this page: with take 10 and 11 items found it is
            // false, and the 11th item, which belongs to the following page, is removed.
            var hasMore = selectItems.Count <= take;
            if (!hasMore)
                selectItems.RemoveAt(selectItems.Count - 1);

            if (pageToken.IsPrev)
                selectItems.Reverse();

            // No next token when moving forward with nothing left; an empty page also yields null,
            // since CreateNext returns null for a missing entity.
            var nextPageToken = pageToken.IsNext && hasMore
                                    ? null
                                    : PageToken<TMember>.CreateNext(selectItems.LastOrDefault(), memberSelector, version);

            // No previous token on the first page or when moving back with nothing left; otherwise
            // it starts from the first shown item.
            var prevPageToken = pageToken.IsFirst || pageToken.IsPrev && hasMore
                                    ? null
                                    : PageToken<TMember>.CreateNext(selectItems.FirstOrDefault(), memberSelector, version, true);

            return new ProtectedPage<TEntity>(
                selectItems,
                nextPageToken == null ? null : _encryptionService.ProtectValue(nextPageToken),
                prevPageToken == null ? null : _encryptionService.ProtectValue(prevPageToken));
        }
        catch (InvalidOperationException e)
        {
            // The guard failures above and any other InvalidOperationException reach the client as
            // an invalid-token bad request, with the original kept as inner exception.
            throw CreateBadRequestException(e);
        }
    }

    private static IEnumerable<TEntity> ApplyPageTokenFilter<TMember>(IEnumerable<TEntity> entities, PageToken<TMember> pageToken, Func<TEntity, TMember> selector, bool ascendingOrder)
    {
        if (pageToken.IsFirst)
            return entities;

        return entities.Where(x => IsAfterPageToken(x, pageToken, selector, ascendingOrder));
    }

    /// <summary>
    /// Example: with ascending ids 1 to 20, a previous-page token with LastValue 11 and take 5, the
    /// order is flipped, so values below 11 qualify. They sort as 10 down to 5, the sixth item is
    /// dropped, and reversal gives 6 to 10.
    /// </summary>
    private static bool IsAfterPageToken<TMember>(TEntity entity, PageToken<TMember> pageToken, Func<TEntity, TMember> selector, bool ascendingOrder)
    {
        var compare = Comparer<TMember>.Default.Compare(selector(entity), pageToken.LastValue);
        return ascendingOrder
                   ? compare > 0
                   : compare < 0;
    }

    private static BadRequestException CreateBadRequestException(Exception? innerException = null) =>
        new BadRequestException(global::Talk.Platform.Common.ErrorCodes.ErrorCodes.Common.InvalidPageToken, ErrorMessage, LogLevel.Warning, innerException, ErrorMessage);

    private const string ErrorMessage = "Невалидный pageToken";
    private readonly IEncryptionService _encryptionService;
}
