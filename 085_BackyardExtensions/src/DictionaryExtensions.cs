using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Backyard.Extensions;

public static class DictionaryExtensions
{
    extension<TKey, TValue>(Dictionary<TKey, TValue> dict) where TKey : notnull
    {
        /// <summary>
        /// Returns the existing value for <paramref name="key"/> if it is present in 
        /// the dictionary. Otherwise, the <paramref name="value"/> argument is added to 
        /// the dictionary if <paramref name="key"/> is not already present in <paramref name="dict"/>.
        /// </summary>
        /// <param name="dict">The dictionary to modify</param>
        /// <param name="key">The key of the value to be added if it does not already exist.</param>
        /// <param name="value">The value to be added for an absent key.</param>
        /// <returns>The existing value for <paramref name="key"/> if found; otherwise, <paramref name="value"/>.</returns>
        public TValue GetOrAdd(TKey key, TValue value)
        {
            ref var refValue = ref CollectionsMarshal.GetValueRefOrAddDefault(dict, key, out var exists);
            if (!exists)
            {
                refValue = value;
                return value;
            }

            return refValue!;
        }

        /// <summary>
        /// Returns the existing value for <paramref name="key"/> if it is present in 
        /// the dictionary. Otherwise, <paramref name="valueFactory"/> is used to generate a 
        /// value for the key, which is added to the dictionary and returned.
        /// </summary>
        /// <param name="dict">The dictionary to modify</param>
        /// <param name="key">The key of the value to be added if it does not already exist.</param>
        /// <param name="valueFactory">A function used to generate a default value for <paramref name="key"/>.</param>
        /// <returns>The existing value for <paramref name="key"/> if found; otherwise, <paramref name="valueFactory"/> for the key.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="key"/> or <paramref name="valueFactory"/> are <c>null</c></exception>
        public TValue GetOrAdd(TKey key, Func<TKey, TValue> valueFactory)
        {
            ref var refValue = ref CollectionsMarshal.GetValueRefOrNullRef(dict, key);
            if (Unsafe.IsNullRef(in refValue))
            {
                return dict[key] = valueFactory(key);
            }

            return refValue!;
        }

        /// <summary>
        /// Returns the existing value for <paramref name="key"/> if it is present in 
        /// the dictionary. Otherwise, <paramref name="valueFactory"/> is used to generate a 
        /// value for the key, which is added to the dictionary and returned.
        /// </summary>
        /// <param name="dict">The dictionary to modify</param>
        /// <param name="key">The key of the value to be added if it does not already exist.</param>
        /// <param name="valueFactory">A function used to generate a default value for <paramref name="key"/>.</param>
        /// <param name="factoryArg">An argument used to provide extra state to specified <paramref name="valueFactory"/>.</param>
        /// <returns>The existing value for <paramref name="key"/> if found; otherwise, generates a value by invoking <paramref name="valueFactory"/>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="key"/> or <paramref name="valueFactory"/> are <c>null</c></exception>
        public TValue GetOrAdd<TArg>(TKey key, Func<TKey, TArg, TValue> valueFactory, TArg factoryArg)
        {
            ref var refValue = ref CollectionsMarshal.GetValueRefOrNullRef(dict, key);
            if (Unsafe.IsNullRef(in refValue))
            {
                return dict[key] = valueFactory(key, factoryArg);
            }

            return refValue!;
        }
        
        /// <summary>
        /// Attempts to update existing value for <paramref name="key"/>.
        /// </summary>
        /// <param name="dict">The dictionary to modify</param>
        /// <param name="key">The key of the value to be updated.</param>
        /// <param name="newValue">The value that is used to replace the value of a key.</param>
        /// <returns><c>true</c> if the key's value was successfully updated; otherwise, <c>false</c>.</returns>
        public bool TryUpdate(TKey key, TValue newValue)
        {
            ref var tableRef = ref CollectionsMarshal.GetValueRefOrNullRef(dict, key);
            if (Unsafe.IsNullRef(in tableRef))
                return false;

            tableRef = newValue;
            return true;
        }

        /// <summary>
        /// Attempts to update existing value for <paramref name="key"/>.
        /// </summary>
        /// <param name="dict">The dictionary to modify</param>
        /// <param name="key">The key of the value to be updated.</param>
        /// <param name="newValue">The value that is used to replace the value of a key.</param> 
        /// <param name="comparisonValue">Compare to value of existing key and update if matches.</param>
        /// <returns><c>true</c> if the key's value was successfully updated; otherwise, <c>false</c>.</returns>
        public bool TryUpdate(TKey key, TValue newValue, TValue comparisonValue)
        {
            ref var tableRef = ref CollectionsMarshal.GetValueRefOrNullRef(dict, key);
            if (Unsafe.IsNullRef(in tableRef) || !EqualityComparer<TValue>.Default.Equals(tableRef, comparisonValue))
                return false;

            tableRef = newValue;
            return true;
        }

        /// <summary>
        /// Uses the specified functions to add a key/value pair to the dictionary 
        /// if the key does not already exist.
        /// </summary>
        /// <param name="dict">The dictionary to modify</param>
        /// <param name="key">The key of the value to be added, if the key does not already exist.</param>
        /// <param name="addValue">Value to be added, if the key does not already exists.</param>
        /// <param name="updateValueFactory">A function used to generate a new value for an existing key based on the key's existing value.</param>
        /// <returns>The new value for the key. This will be either be <paramref name="addValue"/> (if the key was absent), or the result of <paramref name="updateValueFactory"/>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="key"/> or <paramref name="updateValueFactory"/> are <c>null</c>.</exception>
        public TValue AddOrUpdate(TKey key, TValue addValue, Func<TKey, TValue, TValue> updateValueFactory)
        {
            ref var tableValue = ref CollectionsMarshal.GetValueRefOrNullRef(dict, key);
            var result = dict[key] = !Unsafe.IsNullRef(in tableValue) ? updateValueFactory(key, tableValue!) : addValue;
            return result;
        }

        /// <summary>
        /// Uses the specified functions to add a key/value pair to the dictionary 
        /// if the key does not already exist
        /// </summary>
        /// <param name="dict">The dictionary to modify</param>
        /// <param name="key">The key of the value to be added, if the key does not already exist.</param>
        /// <param name="addValueFactory">
        /// Function used to generate a value for an absent key.
        /// </param>
        /// <param name="updateValueFactory">
        /// A function used to generate a new value for an existing key based on the key's existing value.
        /// </param>
        /// <returns>The new value for the key. This will be either be the result of <paramref name="addValueFactory"/> (if the key was absent) or the result of <paramref name="updateValueFactory"/>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="key"/> or <paramref name="addValueFactory"/> or <paramref name="updateValueFactory"/> are <c>null</c>.</exception>
        public TValue AddOrUpdate(TKey key, Func<TKey, TValue> addValueFactory, Func<TKey, TValue, TValue> updateValueFactory)
        {
            ref var tableValue = ref CollectionsMarshal.GetValueRefOrNullRef(dict, key);
            var result = dict[key] = !Unsafe.IsNullRef(in tableValue) ? updateValueFactory(key, tableValue!) : addValueFactory(key);
            return result;
        }

        /// <summary>
        /// Uses the specified functions to add a key/value pair to the dictionary
        /// if the key does not already exist
        /// </summary>
        /// <param name="dict">The dictionary to modify</param>
        /// <param name="key">The key of the value to be added, if the key does not already exist.</param>
        /// <param name="addValueFactory">
        /// Function used to generate a value for an absent key.
        /// </param>
        /// <param name="updateValueFactory">
        /// A function used to generate a new value for an existing key based on the key's existing value.
        /// </param>
        /// <param name="factoryArg">An argument used to provide extra state to the addValueFactory and updateValueFactory delegates.</param>
        /// <returns>The new value for the key. This will be either be the result of <paramref name="addValueFactory"/> (if the key was absent) or the result of <paramref name="updateValueFactory"/>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="key"/> or <paramref name="addValueFactory"/> or <paramref name="updateValueFactory"/> are <c>null</c>.</exception>
        public TValue AddOrUpdate<TArg>(TKey key, Func<TKey, TArg, TValue> addValueFactory, Func<TKey, TValue, TArg, TValue> updateValueFactory, TArg factoryArg)
        {
            ref var tableValue = ref CollectionsMarshal.GetValueRefOrNullRef(dict, key);
            var result = dict[key] = !Unsafe.IsNullRef(in tableValue) ? updateValueFactory(key, tableValue!, factoryArg) : addValueFactory(key, factoryArg);
            return result;
        }
    }
    
    /// <summary>
    /// Try To Get Values.
    /// </summary>
    /// <param name="lookup">The lookup.</param>
    /// <param name="key">The key.</param>
    /// <param name="values">The values.</param>
    /// <typeparam name="TKey">The type of the key.</typeparam>
    /// <typeparam name="TValue">The type of the value.</typeparam>
    /// <returns>A bool.</returns>
    public static bool TryGetValues<TKey, TValue>(this ILookup<TKey, TValue> lookup,TKey key,out IEnumerable<TValue> values)
    {
        values = lookup[key];
        return values.Any();
    }

    /// <summary>
    /// Returns the existing value for the <paramref name="key"/> if it is present in 
    /// the <see cref="Dictionary{TKey, TValue}.AlternateLookup{TAlternateKey}"/>. 
    /// Otherwise, the <paramref name="key"/> and <paramref name="value"/> 
    /// are added to the dictionary.
    /// </summary>
    /// <param name="dict">The <see cref="Dictionary{TKey, TValue}.AlternateLookup{TAlternateKey}"/> to use.</param>
    /// <param name="key">The key of the value to be added if it does not already exist.</param>
    /// <param name="value">The value to be added if the key does not exist.</param>
    /// <returns>
    /// The existing value for <paramref name="key"/> if found; otherwise, <paramref name="value"/>.
    /// </returns>
    public static TValue GetOrAdd<TKey, TValue, TAlternateKey>(this Dictionary<TKey, TValue>.AlternateLookup<TAlternateKey> dict, TAlternateKey key, TValue value) 
        where TKey : notnull 
        where TAlternateKey : allows ref struct
    {
        ref var refValue = ref CollectionsMarshal.GetValueRefOrAddDefault(dict, key, out var exists);
        if (!exists)
        {
            refValue = value;
            return value;
        }

        return refValue!;
    }

    /// <summary>
    /// Returns the existing value for the <paramref name="key"/> if it is present in 
    /// the <see cref="Dictionary{TKey, TValue}.AlternateLookup{TAlternateKey}"/>. 
    /// Otherwise, the <paramref name="key"/> and the result of executing <paramref name="valueFactory"/>, 
    /// is added to the dictionary and returned.
    /// </summary>
    /// <param name="dict">The <see cref="Dictionary{TKey, TValue}.AlternateLookup{TAlternateKey}"/> to use.</param>
    /// <param name="key">The key of the value to be added if it does not already exist.</param>
    /// <param name="valueFactory">A function to generate a value for the <paramref name="key"/> if it does not already exist.</param>
    /// <returns>
    /// The existing value for <paramref name="key"/> if present; otherwise, the value returned from <paramref name="valueFactory"/>.
    /// </returns>
    public static TValue GetOrAdd<TKey, TValue, TAlternateKey>(this Dictionary<TKey, TValue>.AlternateLookup<TAlternateKey> dict, TAlternateKey key, Func<TAlternateKey, TValue> valueFactory) 
        where TKey : notnull
        where TAlternateKey : allows ref struct
    {
        ref var refValue = ref CollectionsMarshal.GetValueRefOrNullRef(dict, key);
        if (Unsafe.IsNullRef(in refValue))
        {
            return dict[key] = valueFactory(key);
        }

        return refValue!;
    }

    /// <summary>
    /// Returns the existing value for the <paramref name="key"/> if it is present in 
    /// the <see cref="Dictionary{TKey, TValue}.AlternateLookup{TAlternateKey}"/>. 
    /// Otherwise, the <paramref name="key"/> and the result of executing <paramref name="valueFactory"/>, 
    /// is added to the dictionary and returned.
    /// </summary>
    /// <param name="dict">The <see cref="Dictionary{TKey, TValue}.AlternateLookup{TAlternateKey}"/> to use.</param>
    /// <param name="key">The key of the value to be added if it does not already exist.</param>
    /// <param name="valueFactory">A function to generate a value for the <paramref name="key"/> if it does not already exist.</param>
    /// <param name="factoryArg">An argument used to provide extra state to specified <paramref name="valueFactory"/>.</param>
    /// <returns>
    /// The existing value for <paramref name="key"/> if found; otherwise, generates a value by invoking <paramref name="valueFactory"/>.
    /// </returns>
    public static TValue GetOrAdd<TKey, TValue, TAlternateKey, TArg>(this Dictionary<TKey, TValue>.AlternateLookup<TAlternateKey> dict, TAlternateKey key, Func<TAlternateKey, TArg, TValue> valueFactory, TArg factoryArg) 
        where TKey : notnull
        where TAlternateKey : allows ref struct
    {
        ref var refValue = ref CollectionsMarshal.GetValueRefOrNullRef(dict, key);
        if (Unsafe.IsNullRef(in refValue))
        {
            return dict[key] = valueFactory(key, factoryArg);
        }

        return refValue!;
    }

    /// <summary>
    /// Attempts to update the value associated with the specified <paramref name="key"/> in the 
    /// <see cref="Dictionary{TKey, TValue}.AlternateLookup{TAlternateKey}"/> using the specified value.
    /// </summary>
    /// <param name="dict">The <see cref="Dictionary{TKey, TValue}.AlternateLookup{TAlternateKey}"/> to use.</param>
    /// <param name="key">The key whose value to be updated.</param>
    /// <param name="newValue">The value to replace the value that is associated with the specified key.</param>
    /// <returns><c>true</c> if the key's value was successfully updated; otherwise, <c>false</c>.</returns>
    public static bool TryUpdate<TKey, TValue, TAlternateKey>(this Dictionary<TKey, TValue>.AlternateLookup<TAlternateKey> dict, TAlternateKey key, TValue newValue)
        where TKey : notnull
        where TAlternateKey : allows ref struct
    {
        ref var tableRef = ref CollectionsMarshal.GetValueRefOrNullRef(dict, key);
        if (Unsafe.IsNullRef(in tableRef))
            return false;

        tableRef = newValue;
        return true;
    }

    /// <summary>
    /// Attempts to update the value associated with the specified <paramref name="key"/> in the 
    /// <see cref="Dictionary{TKey, TValue}.AlternateLookup{TAlternateKey}"/> using the specified value.
    /// </summary>
    /// <param name="dict">The <see cref="Dictionary{TKey, TValue}.AlternateLookup{TAlternateKey}"/> to use.</param>
    /// <param name="key">The key whose value to be updated.</param>
    /// <param name="newValue">The value to replace the value that is associated with the specified key.</param> 
    /// <param name="comparisonValue">The value to compare with the value that is associated with the key.</param>
    /// <returns><c>true</c> if the key's value was successfully updated; otherwise, <c>false</c>.</returns>
    public static bool TryUpdate<TKey, TValue, TAlternateKey>(this Dictionary<TKey, TValue>.AlternateLookup<TAlternateKey> dict, TAlternateKey key, TValue newValue, TValue comparisonValue) 
        where TKey : notnull
        where TAlternateKey : allows ref struct
    {
        ref var tableRef = ref CollectionsMarshal.GetValueRefOrNullRef(dict, key);
        if (Unsafe.IsNullRef(in tableRef) || !EqualityComparer<TValue>.Default.Equals(tableRef, comparisonValue))
            return false;

        tableRef = newValue;
        return true;
    }

    /// <summary>
    /// Adds a key/value pair to the <see cref="Dictionary{TKey, TValue}.AlternateLookup{TAlternateKey}"/> if the 
    /// key does not already exist, or updates a key/value pair if the key already exists.
    /// </summary>
    /// <param name="dict">The <see cref="Dictionary{TKey, TValue}.AlternateLookup{TAlternateKey}"/> to use.</param>
    /// <param name="key">The key to be added or whose value should be updated.</param>
    /// <param name="addValue">The value to be added for an absent key.</param>
    /// <param name="updateValueFactory">
    /// A function used to generate a new value for an existing key based on the key's existing value.
    /// </param>
    /// <returns>
    /// The new value for the key. This will be either be <paramref name="addValue"/> (if the key was absent), or the result of
    /// <paramref name="updateValueFactory"/> (if the key was present).
    /// </returns>
    public static TValue AddOrUpdate<TKey, TValue, TAlternateKey>(this Dictionary<TKey, TValue>.AlternateLookup<TAlternateKey> dict, TAlternateKey key, TValue addValue, Func<TAlternateKey, TValue, TValue> updateValueFactory) 
        where TKey : notnull
        where TAlternateKey : allows ref struct
    {
        ref var tableValue = ref CollectionsMarshal.GetValueRefOrNullRef(dict, key);
        var result = dict[key] = !Unsafe.IsNullRef(in tableValue) ? updateValueFactory(key, tableValue!) : addValue;
        return result;
    }

    /// <summary>
    /// Uses the specified functions to add a key/value pair to the <see cref="Dictionary{TKey, TValue}.AlternateLookup{TAlternateKey}"/> 
    /// if the key does not already exist.
    /// </summary>
    /// <param name="dict">The <see cref="Dictionary{TKey, TValue}.AlternateLookup{TAlternateKey}"/> to use.</param>
    /// <param name="key">The key of the element to be added if not already exist.</param>
    /// <param name="addValueFactory">
    /// A function used to generate a value for an absent key.
    /// </param>
    /// <param name="updateValueFactory">
    /// A function used to generate a new value for an existing key based on the key's existing value.
    /// </param>
    /// <returns>
    /// The new value for the key. This will be either be the result of <paramref name="addValueFactory"/> (if the key was absent) 
    /// or the result of <paramref name="updateValueFactory"/> (if the key was present).
    /// </returns>
    public static TValue AddOrUpdate<TKey, TValue, TAlternateKey>(this Dictionary<TKey, TValue>.AlternateLookup<TAlternateKey> dict, TAlternateKey key, Func<TAlternateKey, TValue> addValueFactory, Func<TAlternateKey, TValue, TValue> updateValueFactory) 
        where TKey : notnull
        where TAlternateKey : allows ref struct
    {
        ref var tableValue = ref CollectionsMarshal.GetValueRefOrNullRef(dict, key);
        var result = dict[key] = !Unsafe.IsNullRef(in tableValue) ? updateValueFactory(key, tableValue!) : addValueFactory(key);
        return result;
    }

    /// <summary>
    /// Uses the specified functions to add a key/value pair to the <see cref="Dictionary{TKey, TValue}.AlternateLookup{TAlternateKey}"/> 
    /// if the key does not already exist.
    /// </summary>
    /// <param name="dict">The <see cref="Dictionary{TKey, TValue}.AlternateLookup{TAlternateKey}"/> to use.</param>
    /// <param name="key">The key of the element to be added if not already exist.</param>
    /// <param name="addValueFactory">
    /// A function used to generate a value for an absent key.
    /// </param>
    /// <param name="updateValueFactory">
    /// A function used to generate a new value for an existing key based on the key's existing value.
    /// </param>
    /// <param name="factoryArg">An argument used to provide extra state to the <paramref name="addValueFactory"/> 
    /// and <paramref name="updateValueFactory"/> delegates.</param>
    /// <returns>
    /// The new value for the key. This will be either be the result of <paramref name="addValueFactory"/> (if the key was absent) 
    /// or the result of <paramref name="updateValueFactory"/> (if the key was present).
    /// </returns>
    public static TValue AddOrUpdate<TKey, TValue, TAlternateKey, TArg>(this Dictionary<TKey, TValue>.AlternateLookup<TAlternateKey> dict, TAlternateKey key, Func<TAlternateKey, TArg, TValue> addValueFactory, Func<TAlternateKey, TValue, TArg, TValue> updateValueFactory, TArg factoryArg) 
        where TKey : notnull
        where TAlternateKey : allows ref struct
    {
        ref var tableValue = ref CollectionsMarshal.GetValueRefOrNullRef(dict, key);
        var result = dict[key] = !Unsafe.IsNullRef(in tableValue) ? updateValueFactory(key, tableValue!, factoryArg) : addValueFactory(key, factoryArg);
        return result;
    }

    extension<TKey, TValue>(ILookup<TKey, TValue> lookup)
    {
        /// <summary>
        /// Gets the keys of the lookup.
        /// </summary>
        public IEnumerable<TKey> Keys => lookup.Select(x => x.Key);
    }
}
