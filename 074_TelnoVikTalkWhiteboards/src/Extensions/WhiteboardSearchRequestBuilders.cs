/*
 * Turns a board search request into MongoDB filter definitions, one builder per criterion. Each
 * enum criterion maps every known value to a filter, using Filter.Empty for no condition. An
 * unknown value throws a bad-request error logged at warning level. The search term yields several
 * candidate filters rather than one, covering the title, the creator email and ways of splitting
 * the creator's name.
 */
using Microsoft.Extensions.Logging;

using MongoDB.Bson;
using MongoDB.Driver;

using TelnoVik.Talk.Common.Exceptions;
using TelnoVik.Talk.Platform.Users.Enums;
using TelnoVik.Talk.Search;
using TelnoVik.Talk.Whiteboards.Entities;
using TelnoVik.Talk.Whiteboards.Models;

using System.Text.RegularExpressions;

namespace TelnoVik.Talk.Whiteboards.Extensions;

public static class WhiteboardSearchRequestBuilders
{
    /// <summary>
    /// Ne on true also matches documents where the flag is absent, so a creator with neither flag
    /// stored counts as enabled. Disabled requires at least one flag to be exactly true.
    /// </summary>
    public static FilterDefinition<Whiteboard> ApplyCreatedByUserStateFilter(this WhiteboardSearchRequest searchRequest)
    {
        return searchRequest.CreatedByUserState switch
        {
            UserState.Enabled => Builders<Whiteboard>.Filter.Ne(w => w.CreatedBy.Removed, true) & Builders<Whiteboard>.Filter.Ne(w => w.CreatedBy.Disabled, true),
            UserState.Disabled => Builders<Whiteboard>.Filter.Eq(w => w.CreatedBy.Removed, true) | Builders<Whiteboard>.Filter.Eq(w => w.CreatedBy.Disabled, true),
            UserState.None => Builders<Whiteboard>.Filter.Empty,
            _ => throw new BadRequestException($"Неизвестное значение параметра CreatedByUserState = '{searchRequest.CreatedByUserState}'", LogLevel.Warning, "Неизвестное значение параметра CreatedByUserState = '{createdByUserState}'", new object[] { searchRequest.CreatedByUserState })
        };
    }

    /// <summary>
    /// Recent boards are picked by keys before the search, so that membership adds no condition.
    /// </summary>
    public static FilterDefinition<Whiteboard> ApplyMembershipFilter(this WhiteboardSearchRequest searchRequest)
    {
        // AvailableToUser matches boards the member created or whose UserIds array contains the
        // member id.
        return searchRequest.Membership switch
        {
            WhiteboardMembership.All or WhiteboardMembership.Recent => Builders<Whiteboard>.Filter.Empty,
            WhiteboardMembership.OwnedByUser => Builders<Whiteboard>.Filter.Eq(w => w.CreatedBy.Id, searchRequest.MemberId),
            WhiteboardMembership.AvailableToUser => Builders<Whiteboard>.Filter.Eq(w => w.CreatedBy.Id, searchRequest.MemberId) | Builders<Whiteboard>.Filter.AnyEq(w => w.UserIds, searchRequest.MemberId),
            _ => throw new BadRequestException($"Неизвестное значение параметра Membership = '{searchRequest.Membership}'", LogLevel.Warning, "Неизвестное значение параметра Membership = '{membership}'", new object[] { searchRequest.Membership })
        };
    }

    public static FilterDefinition<Whiteboard> ApplyKeysExcludeFilter(this WhiteboardSearchRequest searchRequest)
    {
        // A null or empty ExcludeKeys adds no condition.
        return searchRequest.ExcludeKeys is { Length: > 0 }
                   ? Builders<Whiteboard>.Filter.Nin(w => w.Key, searchRequest.ExcludeKeys)
                   : Builders<Whiteboard>.Filter.Empty;
    }

    public static FilterDefinition<Whiteboard> ApplyKeysConsiderationFilter(this WhiteboardSearchRequest searchRequest)
    {
        // Keys is passed as is, so with Include an empty list matches no board, and with Exclude
        // an empty list matches every board.
        return searchRequest.KeysConsideration switch
        {
            WhiteboardKeysConsideration.Exclude => Builders<Whiteboard>.Filter.Nin(w => w.Key, searchRequest.Keys),
            WhiteboardKeysConsideration.Include => Builders<Whiteboard>.Filter.In(w => w.Key, searchRequest.Keys),
            WhiteboardKeysConsideration.Ignore => Builders<Whiteboard>.Filter.Empty,
            _ => throw new BadRequestException($"Неизвестное значение параметра KeysConsideration = '{searchRequest.KeysConsideration}'", LogLevel.Warning, "Неизвестное значение параметра KeysConsideration = '{keysConsideration}'", new object[] { searchRequest.KeysConsideration })
        };
    }

    public static FilterDefinition<Whiteboard> ApplyBlockStateFilter(this WhiteboardSearchRequest searchRequest)
    {
        // Active uses Ne, so boards with no IsBlocked value count as active.
        return searchRequest.BlockState switch
        {
            WhiteboardBlockState.All => Builders<Whiteboard>.Filter.Empty,
            WhiteboardBlockState.Active => Builders<Whiteboard>.Filter.Ne(w => w.IsBlocked, true),
            WhiteboardBlockState.Blocked => Builders<Whiteboard>.Filter.Eq(w => w.IsBlocked, true),
            _ => throw new BadRequestException($"Неизвестное значение параметра BlockState = '{searchRequest.BlockState}'", LogLevel.Warning, "Неизвестное значение параметра BlockState = '{blockState}'", new object[] { searchRequest.BlockState })
        };
    }

    /// <summary>
    /// A null or blank term yields nothing. Otherwise the term is trimmed and lowercased, then
    /// matched by full-text search when UseTermSearch is set, or by a title prefix through the
    /// shared helper. A single-word term also tries a creator email suffix, and terms of up to
    /// three words try each split into surname and first name.
    /// </summary>
    public static IEnumerable<FilterDefinition<Whiteboard>> ApplySearchTermFilters(this WhiteboardSearchRequest searchRequest)
    {
        if (string.IsNullOrWhiteSpace(searchRequest.SearchTerm))
            yield break;

        var searchTermLower = searchRequest.SearchTerm.Trim().ToLowerInvariant();

        if (searchRequest.UseTermSearch)
            yield return Builders<Whiteboard>.Filter.Text(searchTermLower);
        else
        {
            yield return searchRequest.ToSearchTermFilterDefinition<Whiteboard>((w => w.Title, CompareBehavior.StartsWith));
        }

        // Empty entries are dropped, so "ann  lee" with a double space gives two parts.
        var searchTermParts = searchTermLower.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (searchTermParts.Length == 1)
        {
            yield return searchRequest.ToSearchTermFilterDefinition<Whiteboard>((w => w.CreatedBy.Email, CompareBehavior.EndsWith));
        }

        // More than three words stops here, leaving only the title or text filter; the email
        // filter was already skipped for any multi-word term.
        if (searchTermParts.Length > 3)
            yield break;

        var firstSurnameAndFistnameParts = new List<(string surname, string firstname)>();
        for (var i = 0; i < searchTermParts.Length; i++)
        {
            // For parts [ann, lee], i = 0 adds ("", "ann lee") and ("ann lee", ""), and i = 1 adds
            // ("ann", "lee") and ("lee", "ann"). That gives 2n pairs for n words.
            firstSurnameAndFistnameParts.Add((surname: string.Join(' ', searchTermParts[..i]),       firstname: string.Join(' ', searchTermParts[i..])));
            firstSurnameAndFistnameParts.Add((surname: string.Join(' ', searchTermParts[i..]), firstname: string.Join(' ', searchTermParts[..i])));
        }

        foreach (var (surname, firstname) in firstSurnameAndFistnameParts)
        {
            // The regex is anchored with ^ and the input is escaped, so this is a literal prefix
            // match that ignores case.
            var surnameFilter = Builders<Whiteboard>.Filter.Regex(w => w.CreatedBy.Surname, new("^" + Regex.Escape(surname), "i"));
            var firstnameFilter = Builders<Whiteboard>.Filter.Regex(w => w.CreatedBy.Firstname, new("^" + Regex.Escape(firstname), "i"));

            // When one side is empty, only the other side's filter is returned. When both sides
            // are set, both must match.
            if (surname == string.Empty)
            {
                yield return firstnameFilter;
            }
            else if (firstname == string.Empty)
            {
                yield return surnameFilter;
            }
            else
            {
                yield return surnameFilter & firstnameFilter;
            }
        }
    }
}
