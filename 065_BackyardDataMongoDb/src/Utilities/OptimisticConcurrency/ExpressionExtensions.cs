using System.Linq.Expressions;

namespace Backyard.Data.MongoDb.Utilities.OptimisticConcurrency;

/// <summary>
/// Provides methods to extend Expression types
/// </summary>
internal static class ExpressionExtensions
{
    /// <summary>
    /// Composes two specified Boolean expressions using the logical AND operator
    /// </summary>
    /// <param name="expr1">First expression</param>
    /// <param name="expr2">Second expression</param>
    /// <typeparam name="T">Filtering type</typeparam>
    /// <returns>Combined expression</returns>
    public static Expression<Func<T, bool>> AndAlso<T>(this Expression<Func<T, bool>> expr1, Expression<Func<T, bool>> expr2)
    {
        // Reusing the first lambda's parameter lets both bodies share one parameter, so the
        // combined lambda has a single input that the driver can translate.
        var param = expr1.Parameters[0];
        var visitor = new ReplaceParameterVisitor(expr2.Parameters[0], param);
        // expr2's body is rewritten so its references to its own parameter point at expr1's
        // parameter; without this the combined body would hold an unbound parameter.
        var body = visitor.Visit(expr2.Body);
        return Expression.Lambda<Func<T, bool>>(Expression.AndAlso(expr1.Body, body), param);
    }

    /// <summary>
    /// Gets property name from the provided expression
    /// </summary>
    /// <param name="expression">Input expression</param>
    /// <typeparam name="T">Type of the input expression</typeparam>
    /// <exception cref="ArgumentException">Thrown if expression is invalid</exception>
    /// <returns>Extracted property name</returns>
    public static string GetExtractedPropertyName<T>(this Expression<Func<T, long?>> expression)
    {
        if (expression == null)
        {
            throw new ArgumentException("Expression must be a lambda expression.", nameof(expression));
        }

        // Only a bare member access or a Convert of one is accepted, so a nested path like x =>
        // x.A.Version yields just "Version".
        var body = expression.Body;

        // Handles direct property access (e.g., x => x.Version)
        if (body is MemberExpression memberExpression)
        {
            return memberExpression.Member.Name;
        }

        // Handles unary expressions, like casting (e.g., (long)x.Version)
        if (body is UnaryExpression { NodeType: ExpressionType.Convert } unaryExpression)
        {
            if (unaryExpression.Operand is MemberExpression nestedMemberExpression)
            {
                return nestedMemberExpression.Member.Name;
            }
        }

        throw new ArgumentException("Expression does not represent a property access.", nameof(expression));
    }

    /// <summary>
    /// Generates query filter expression, that compares a property value with the provided one.
    /// </summary>
    /// <param name="paramName">Name of the property, belonging to class T, which value will be compared with the provided one.</param>
    /// <param name="value">Value that will be compared with the value of the property.</param>
    /// <param name="nullsAsZeros"><c>True</c> if <c>null</c> property values should be considered same as <c>0</c> provided <c>value</c> parameter value; otherwise <c>false</c>.
    /// Defaults to <c>true</c>.</param>
    /// <typeparam name="T">Type of the class, that is being filtered when this query filter expression is applied.</typeparam>
    /// <exception cref="ArgumentException">
    /// Thrown if provided <c>paramName</c> argument does not represent any property in class <typeparamref name="T"/>, or
    /// if the property is not of type <c>long</c> (or <c>long?</c>)
    /// </exception>
    /// <returns>Query filter expression.</returns>
    public static Expression<Func<T, bool>> CompareParamAndValue<T>(string paramName, long value, bool nullsAsZeros = true)
    {
        ArgumentException.ThrowIfNullOrEmpty(paramName);

        var param = Expression.Parameter(typeof(T), "item");
        // The property is lifted to long? so the comparison builds against a long or long? property;
        // Expression.Property throws ArgumentException if paramName names no property on T.
        Expression property = Expression.Property(param, paramName);
        if (property.Type != typeof(long?))
        {
            property = Expression.Convert(property, typeof(long?));
        }
        var baseExpression = Expression.Equal(
            property,
            Expression.Constant(value, typeof(long?)));

        // A document whose version was never written counts as version 0, so value 0 matches null
        // or 0; e.g. value 0 gives item.V == null || item.V == 0, value 3 gives only item.V == 3.
        if (value == 0 && nullsAsZeros)
        {
            baseExpression = Expression.OrElse(
                Expression.Equal(
                    property,
                    Expression.Constant(null, typeof(long?))),
                baseExpression);
        }

        return Expression.Lambda<Func<T, bool>>(baseExpression, param);
    }

    /// <summary>
    /// Swaps one specific parameter instance for another and leaves all other nodes unchanged.
    /// </summary>
    private class ReplaceParameterVisitor : ExpressionVisitor
    {
        private ParameterExpression _oldParameter;
        private ParameterExpression _newParameter;

        public ReplaceParameterVisitor(ParameterExpression oldParameter, ParameterExpression newParameter)
        {
            _oldParameter = oldParameter;
            _newParameter = newParameter;
        }

        protected override Expression VisitParameter(ParameterExpression node)
        {
            // Reference equality is needed because two lambdas can each have a parameter with the
            // same name.
            if (node == _oldParameter)
            {
                return _newParameter;
            }
            return base.VisitParameter(node);
        }
    }
}
