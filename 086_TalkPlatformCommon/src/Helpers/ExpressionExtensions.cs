/*
 * Joins two predicate expressions into one lambda with short-circuit AND or OR, so the result
 * stays an expression tree and not a compiled delegate.
 */
using System.Linq.Expressions;

namespace Talk.Platform.Common.Helpers;

public static class ExpressionExtensions
{
    public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> left, Expression<Func<T, bool>> right) =>
        Combine(left, right, Expression.AndAlso);

    public static Expression<Func<T, bool>> Or<T>(this Expression<Func<T, bool>> left, Expression<Func<T, bool>> right) =>
        Combine(left, right, Expression.OrElse);

    private static Expression<Func<T, bool>> Combine<T>(
        Expression<Func<T, bool>> left,
        Expression<Func<T, bool>> right,
        Func<Expression, Expression, BinaryExpression> combine)
    {
        var param = left.Parameters[0];
        // Each lambda has its own ParameterExpression, so the right body is rewritten to use the
        // left's parameter; otherwise the new lambda's body would refer to a parameter that the
        // lambda does not declare.
        var rightBody = new ParameterReplacer(right.Parameters[0], param).Visit(right.Body);
        return Expression.Lambda<Func<T, bool>>(combine(left.Body, rightBody), param);
    }

    private class ParameterReplacer(ParameterExpression from, ParameterExpression to) : ExpressionVisitor
    {
        protected override Expression VisitParameter(ParameterExpression node) => node == from ? to : base.VisitParameter(node);
    }
}
