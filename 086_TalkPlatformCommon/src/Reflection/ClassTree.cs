using System.Reflection;
using System.Text.Json;
using Talk.Platform.Common.Exceptions;

namespace Talk.Platform.Common.Reflection;

/// <summary>
/// Класс для вывода всех свойств сервиса по дереву
/// </summary>
public class ClassTree<T>
{
    private readonly List<Type> _typesToReveal = [];
    private readonly List<Type> _typesToIgnore = [];

    private readonly BindingFlags _bindingFlags =
        BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public;

    /// <summary>
    /// Добавляем типы полей свойства, которые будут выводиться в дочерние узлы
    /// </summary>
    public void AddTypeToReveal(params Type[] types)
    {
        _typesToReveal.AddRange(types);
    }

    /// <summary>
    /// Добавляем типы дочерних узлов, которые нужно игнорировать
    /// </summary>
    public void AddTypeToIgnore(params Type[] types)
    {
        _typesToIgnore.AddRange(types);
    }

    /// <summary>
    /// Метод обертка - заполняем верхний уровень сервиса
    /// </summary>
    public void FillSourceProperties(T features, ref Dictionary<string, List<string>> result)
    {
        // Values of reveal types are expanded under their runtime type name. Others go under the
        // property name via ToString, with null as a null entry.
        var sourceProperty = typeof(T).GetProperties(_bindingFlags);
        foreach (var prop in sourceProperty)
        {
            var featureValue = prop.GetValue(features);
            // IsSubclassOf is strict, so an instance of exactly a registered type, or of a
            // registered interface, is not expanded.
            if (featureValue != null && _typesToReveal.Any(x => featureValue.GetType().IsSubclassOf(x)))
            {
                // Nested keys start with the value's type name, not the property name, e.g.
                // "Limits.Max".
                foreach (var kvp in FillRevealedProperties(featureValue.GetType().Name, featureValue))
                {
                    AddResult(ref result, kvp);
                }

                continue;
            }

            if (!result.ContainsKey(prop.Name))
            {
                result.Add(prop.Name, []);
            }

            result[prop.Name].Add(featureValue?.ToString());
        }
    }

    /// <summary>
    /// Заполняем дочерние узлы. Рекурсивно ищем все дочерние узлы 
    /// </summary>
    private Dictionary<string, List<string>> FillRevealedProperties(string keyPrefix, object features)
    {
        var result = new Dictionary<string, List<string>>();

        foreach (var property in features.GetType().GetProperties(_bindingFlags))
        {
            var featureValue = property.GetValue(features);
            
            // The ignore check runs before the reveal check, so a type in both lists is skipped.
            // Null values are never ignored.
            if (TypeIsIgnored(featureValue))
            {
                continue;
            }

            var subKeyPrefix = keyPrefix + "." + property.Name;

            // Recursion has no depth limit, so revealed values must not form cycles.
            if (NeedRevealType(featureValue))
            {
                foreach (var kvp in FillRevealedProperties(subKeyPrefix, featureValue))
                {
                    AddResult(ref result, kvp);
                }

                continue;
            }

            if (!result.ContainsKey(subKeyPrefix))
            {
                result.Add(subKeyPrefix, []);
            }

            string value = null;
            if (featureValue != null)
            {
                // Primitives, strings and DateTime use ToString and depend on the current culture.
                // Other values, including decimal and enums, are JSON-serialized.
                value = featureValue.GetType().IsPrimitive || featureValue is string or int or long or DateTime
                    ? featureValue.ToString()
                    : JsonSerializer.Serialize(featureValue);
            }

            result[subKeyPrefix].Add(value);
        }

        return result;
    }

    /// <summary>
    /// Проверяем необходимости раскрыть свойства у данного типа свойства. 
    /// </summary>
    private bool NeedRevealType(object featureValue)
    {
        return featureValue != null && _typesToReveal.Any(x => featureValue.GetType().IsSubclassOf(x));
    }

    /// <summary>
    /// Проверяем необходимости игнорировать у данного типа свойства. 
    /// </summary>
    private bool TypeIsIgnored(object featureValue)
    {
        return featureValue != null && _typesToIgnore.Any(x => featureValue.GetType().IsSubclassOf(x));
    }

    /// <summary>
    /// Проверяем, что полученное поле присутствует в общем результате, если да, то дополняем, иначе - просто добавляем
    /// </summary>
    private void AddResult(ref Dictionary<string, List<string>> result, KeyValuePair<string, List<string>> kvp)
    {
        // Child lists are stored or appended by reference; the first list seen for a key becomes
        // the stored one.
        if (!result.ContainsKey(kvp.Key))
        {
            result.Add(kvp.Key, kvp.Value);
        }
        else
        {
            result[kvp.Key].AddRange(kvp.Value);
        }
    }
}
