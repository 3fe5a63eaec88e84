/*
 * Combines several hash evaluators into one by evaluating each in sequence and hashing the
 * resulting strings into a single version string.
 */
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using Talk.Platform.Common.Extensions;

namespace TelnoVik.Talk.Common.Pagination.HashEvaluator;

[PublicAPI]
public class CombineHashEvaluator(params IEnumerable<IHashEvaluator> hashEvaluators) : IHashEvaluator
{
    public string Evaluate() => hashEvaluators.Select(e => e.Evaluate()).ToHashString();
}
