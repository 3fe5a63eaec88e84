/*
 * Throws ArgumentException when a string parameter is null or empty, naming the parameter in the
 * message.
 */
namespace Talk.Platform.Common;

public static class Assertions
{
    public static void AssertNotNullOrEmpty<TType>(string param, string paramName)
    {
        if (string.IsNullOrEmpty(param))
        {
            throw new ArgumentException($"Error while creating {nameof(TType)}. Parameter '{paramName}' is absent.");
        }
    }
}
