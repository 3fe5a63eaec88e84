/*
 * Holds the cursor that paging services encrypt and send to clients. It records the member sorted
 * on, whether that member is unique, the boundary value and, for non-unique members, the boundary
 * entity's id, plus a query version and a direction flag. Create makes a first-page token without
 * a value, while the CreateNext overloads build a token from a page's first or last entity and
 * return null when there is none. IsFirst is set only by the first-page constructor and is not
 * serialized, so a token read back from JSON always counts as a later page.
 */
using System;
using System.Linq.Expressions;
using System.Text.Json.Serialization;

using Backyard.Data;

using JetBrains.Annotations;

using Talk.Platform.Common.Helpers;

namespace TelnoVik.Talk.Common.Pagination;

[PublicAPI]
public class PageToken<TMember>
{
    [JsonConstructor]
    private PageToken(string memberName, bool memberIsUnique, TMember lastValue, string? lastObjectId, string? version, bool isPrev)
    {
        // A non-unique member value can repeat, so such a token must also carry the entity id.
        if (!memberIsUnique && lastObjectId is null)
            throw new ArgumentNullException(nameof(lastObjectId), $"{nameof(lastObjectId)} не может быть пустым для неуникального поля");

        MemberName = memberName;
        MemberIsUnique = memberIsUnique;
        LastValue = lastValue;
        LastObjectId = lastObjectId;
        Version = version;
        IsPrev = isPrev;
    }

    private PageToken(string memberName, bool memberIsUnique)
    {
        MemberName = memberName;
        MemberIsUnique = memberIsUnique;
        IsFirst = true;
        IsPrev = false;
    }

    public string MemberName { get; init; }
    public bool MemberIsUnique { get; init; }
    public TMember LastValue { get; init; }
    public string? LastObjectId { get; init; }
    public string? Version { get; init; }
    public bool IsPrev { get; init; }

    [JsonIgnore]
    public bool IsNext => !IsPrev;

    [JsonIgnore]
    public bool IsFirst { get; }

    /// <summary>
    /// Stores the entity id only for non-unique members.
    /// </summary>
    internal static PageToken<TMember>? CreateNext<TEntity>(TEntity? entity, Expression<Func<TEntity, TMember>> memberSelector, bool memberIsUnique, string? version, bool isPrev = false)
        where TEntity : IHasPrimaryKey<string>
    {
        if (entity is null)
            return null;
        var memberValue = ExpressionHelper.GetMemberValue(entity, memberSelector);
        var memberName = ExpressionHelper.GetMemberName(memberSelector);
        var lastObjectId = memberIsUnique ? null : entity.Id;
        return new PageToken<TMember>(memberName, memberIsUnique, memberValue, lastObjectId, version, isPrev);
    }

    /// <summary>
    /// Always marks the member unique and stores no id.
    /// </summary>
    internal static PageToken<TMember>? CreateNext<TEntity>(TEntity? entity, Expression<Func<TEntity, TMember>> memberSelector, string? version, bool isPrev = false)
    {
        if (entity is null)
            return null;

        var memberValue = ExpressionHelper.GetMemberValue(entity, memberSelector);
        var memberName = ExpressionHelper.GetMemberName(memberSelector);

        return new PageToken<TMember>(memberName, true, memberValue, null, version, isPrev);
    }

    public static PageToken<TMember> Create<TEntity>(Expression<Func<TEntity, TMember>> memberSelector, bool memberIsUnique)
    {
        var memberName = ExpressionHelper.GetMemberName(memberSelector);
        return new PageToken<TMember>(memberName, memberIsUnique);
    }
}
