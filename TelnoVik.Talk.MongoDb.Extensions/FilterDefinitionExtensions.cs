using System.Linq.Expressions;
using MongoDB.Driver;

namespace TelnoVik.Talk.MongoDb.Extensions;

public static class FilterDefinitionExtensions
{
    /// <summary>
    /// Adds an equality condition to the filter, so conditions chain: Filter.Eq(a, x).Eq(b, y).
    /// </summary>
    public static FilterDefinition<T> Eq<T, TField>(this FilterDefinition<T> filter, Expression<Func<T, TField>> field, TField value) =>
        filter & Builders<T>.Filter.Eq(field, value);
}
