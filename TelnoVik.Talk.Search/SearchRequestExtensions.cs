using System.Linq.Expressions;
using System.Text.RegularExpressions;
using MongoDB.Bson;
using MongoDB.Driver;

namespace TelnoVik.Talk.Search;

public static class SearchRequestExtensions
{
    /// <summary>
    /// Matches the trimmed search term against any of the fields, case-insensitively, the way each
    /// field's behavior says; a blank term matches everything.
    /// </summary>
    public static FilterDefinition<TEntity> ToSearchTermFilterDefinition<TEntity>(
        this SearchRequest request,
        params (Expression<Func<TEntity, object>> Field, CompareBehavior Behavior)[] fields)
    {
        if (string.IsNullOrWhiteSpace(request.SearchTerm) || fields.Length == 0)
            return Builders<TEntity>.Filter.Empty;

        var term = Regex.Escape(request.SearchTerm.Trim());
        return Builders<TEntity>.Filter.Or(fields.Select(f => Builders<TEntity>.Filter.Regex(f.Field, new BsonRegularExpression(f.Behavior switch
        {
            CompareBehavior.Equals     => $"^{term}$",
            CompareBehavior.StartsWith => $"^{term}",
            CompareBehavior.EndsWith   => $"{term}$",
            CompareBehavior.Contains   => term,
            _                          => throw new ArgumentOutOfRangeException(nameof(fields), f.Behavior, null),
        }, "i"))));
    }
}
