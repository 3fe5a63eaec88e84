/*
 * Wraps a value as an expression node that reads a captured closure field.
 */
using System;
using System.Linq.Expressions;

namespace TelnoVik.Talk.Kiosk.Api;

public static class Helpers
{
    public static Expression GetStaticClosure<T>(this T t)
    {
        return ((Expression<Func<T>>)(() => t)).Body;
    }
}
