/*
 * Exception type that only passes its message on to System.Exception.
 */
using System;

namespace Talk.Platform.Common.Compare.Exception;

public class LimitCompareDepthException(string message) : System.Exception(message)
{
}
