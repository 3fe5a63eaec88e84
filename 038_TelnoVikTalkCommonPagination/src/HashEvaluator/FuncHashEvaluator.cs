/*
 * Wraps a delegate as a hash evaluator, calling it on every Evaluate.
 */
using System;

using JetBrains.Annotations;

namespace TelnoVik.Talk.Common.Pagination.HashEvaluator;

[PublicAPI]
public class FuncHashEvaluator(Func<string> evaluator) : IHashEvaluator
{
    public string Evaluate() => evaluator();
}
