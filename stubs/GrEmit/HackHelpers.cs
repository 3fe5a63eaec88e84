// Stand-in for GrEmit.Utils.HackHelpers: reads the called method out of a lambda expression.
using System.Linq.Expressions;
using System.Reflection;

namespace GrEmit.Utils;

public static class HackHelpers
{
    /// <summary>
    /// The method the lambda's body calls; a generic method comes back as its definition.
    /// </summary>
    public static MethodInfo GetMethodDefinition<T>(Expression<Action<T>> expression)
    {
        var body = expression.Body;
        while (body is UnaryExpression unary)
            body = unary.Operand;
        if (body is not MethodCallExpression call)
            throw new ArgumentException($"Expression '{expression}' is not a method call", nameof(expression));
        return call.Method.IsGenericMethod ? call.Method.GetGenericMethodDefinition() : call.Method;
    }
}
