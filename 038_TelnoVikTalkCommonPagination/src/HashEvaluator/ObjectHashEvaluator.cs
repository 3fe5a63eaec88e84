/*
 * Produces a version string by hashing the given object, which may be null.
 */
using JetBrains.Annotations;

using Talk.Platform.Common.Extensions;

namespace TelnoVik.Talk.Common.Pagination.HashEvaluator;

[PublicAPI]
public class ObjectHashEvaluator(object? @object) : IHashEvaluator
{
    public string Evaluate() => @object.ToHashString();
}
