/*
 * Builds member-access expressions and comparison expressions, and caches them by type and member
 * name. GetMemberValue compiles a selector once and reuses the delegate from a process-wide memory
 * cache. BuildMemberSelector turns a member name into a selector, trying a public instance
 * property before a field. BuildCompareExpression produces a greater-than or less-than test
 * against a constant. It uses string CompareTo, built-in operators or IComparable<T>.CompareTo,
 * depending on the member type.
 */
using System.Linq.Expressions;
using System.Reflection;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Options;

namespace Talk.Platform.Common.Helpers;

/// <summary>
/// Помогает работать со свойствами с помощью выражений и оптимизировать созданные выражения
/// </summary>
public static class ExpressionHelper
{
    /// <summary>
    /// One cache serves both kinds of entry; the "_func" and "_expression" key suffixes keep a
    /// member's delegate and expression apart.
    /// </summary>
    private static readonly IMemoryCache Cache = new MemoryCache(new MemoryCacheOptions());

    public static TMember GetMemberValue<TObject, TMember>(TObject obj, Expression<Func<TObject, TMember>> memberSelector)
    {
        // GetMemberName throws unless the body is a member access, so only selectors like x =>
        // x.Name get here.
        var key = typeof(TObject).FullName + "." + GetMemberName(memberSelector) + "_func";

        if (Cache.TryGetValue(key, out Func<TObject, TMember> func))
        {
            return func(obj);
        }

        // Compiling is done only on a miss; concurrent misses may each compile, and the last Set
        // wins with an equivalent delegate.
        func = memberSelector.Compile();
        Cache.Set(key, func);

        return func(obj);
    }

    public static string GetMemberName<TObject, TMember>(Expression<Func<TObject, TMember>> memberSelector)
    {
        // For x => x.Name the body is a MemberExpression; a body such as a boxing Convert is
        // rejected.
        if (memberSelector.Body is MemberExpression memberExpression)
        {
            return memberExpression.Member.Name;
        }

        throw new ArgumentException($"Expression '{memberSelector}' не указывает на свойство");
    }

    public static Expression<Func<TObject, TMember>> BuildMemberSelector<TObject, TMember>(string memberName)
    {
        var objType = typeof(TObject);
        var key = objType.FullName + "." + memberName + "_expression";
        if (Cache.TryGetValue(key, out Expression<Func<TObject, TMember>> result))
        {
            return result;
        }

        var xParam = Expression.Parameter(objType, "x");
        MemberExpression xMember;

        // Only public instance members are found, so static or non-public names end in the
        // exception below.
        var propertyInfo = objType.GetProperty(memberName, BindingFlags.Instance | BindingFlags.Public);
        if (propertyInfo != null)
        {
            xMember = Expression.Property(xParam, propertyInfo);
        }
        else
        {
            var fieldInfo = objType.GetField(memberName, BindingFlags.Instance | BindingFlags.Public);
            if (fieldInfo == null)
            {
                throw new ArgumentException("Член '" + memberName + "' не найден в типе " + objType.Name);
            }

            xMember = Expression.Field(xParam, fieldInfo);
        }

        // The member's type must be reference-assignable to TMember, or Expression.Lambda throws.
        result = Expression.Lambda<Func<TObject, TMember>>(xMember, xParam);
        Cache.Set(key, result);
        return result;
    }

    /// <summary>
    /// ascendingOrder true gives "member &gt; right"; false gives "member &lt; right".
    /// </summary>
    public static BinaryExpression BuildCompareExpression<TObject, TMember>(Expression<Func<TObject, TMember>> leftSelector, TMember right, bool ascendingOrder)
    {
        var left = leftSelector.Body;
        var membersType = typeof(TMember);

        var rightExpression = Expression.Constant(right, membersType);
        return BuildCompareExpression(left, rightExpression, membersType, ascendingOrder);
    }

    private static BinaryExpression BuildCompareExpression(Expression left, ConstantExpression right, Type membersType, bool greaterThan)
    {
        // Nullable is unwrapped only to choose the strategy; both operands keep the member type.
        var nullableType = Nullable.GetUnderlyingType(membersType);
        var normalizedTypeName = nullableType ?? membersType;

        var stringType = typeof(string);
        if (normalizedTypeName == stringType)
        {
            // String ordering uses CompareTo, so for "b" against "a" the result 1 > 0 passes the
            // greater-than test.
            var compareToMethod = stringType.GetMethod(nameof(string.CompareTo), [stringType]);
            var compareToResult = Expression.Call(left, compareToMethod!, right);
            return greaterThan
                ? Expression.GreaterThan(compareToResult, Expression.Constant(0))
                : Expression.LessThan(compareToResult, Expression.Constant(0));
        }

        // Primitive, listed and operator-declaring types compare directly with the built-in
        // operators.
        if (ReflectionHelper.SupportsCompareOperator(normalizedTypeName))
        {
            return greaterThan
                ? Expression.GreaterThan(left, right)
                : Expression.LessThan(left, right);
        }

        // Otherwise the type must implement IComparable<T>; left is cast to that interface and
        // right to the underlying type.
        var iComparableType = typeof(IComparable<>).MakeGenericType(normalizedTypeName);
        if (!iComparableType.IsAssignableFrom(normalizedTypeName))
        {
            throw new NotSupportedException("Тип " + membersType.Name + " не поддерживает сравнение");
        }

        var compareToMethodInfo = iComparableType.GetMethod(nameof(string.CompareTo), [normalizedTypeName]);
        var compareToResultExpression = Expression.Call(Expression.Convert(left, iComparableType), compareToMethodInfo!, Expression.Convert(right, normalizedTypeName));
        return greaterThan
            ? Expression.GreaterThan(compareToResultExpression, Expression.Constant(0))
            : Expression.LessThan(compareToResultExpression, Expression.Constant(0));
    }
}
