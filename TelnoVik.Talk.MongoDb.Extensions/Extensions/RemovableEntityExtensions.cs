/*
 * Adds a "not removed" condition to LINQ queries and to driver filters over soft-deleted entities.
 */
using MongoDB.Driver;
using TelnoVik.Talk.MongoDb.Extensions.Entities;

namespace TelnoVik.Talk.MongoDb.Extensions.Extensions;

public static class RemovableEntityExtensions
{
    public static IQueryable<T> ExcludeRemoved<T>(this IQueryable<T> query)
        where T : IRemovableEntity =>
        query.Where(x => !x.IsRemoved);

    /// <summary>
    /// The removal condition is ANDed onto the given filter, which keeps its own conditions.
    /// </summary>
    public static FilterDefinition<T> ExcludeRemoved<T>(this FilterDefinition<T> filter)
        where T : IRemovableEntity =>
        filter & Builders<T>.Filter.Where(x => !x.IsRemoved);
}
