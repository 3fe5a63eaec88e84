/*
 * String-to-string requisite map with case-insensitive keys by default, plus helpers that store
 * typed values as text and read them back. Setters turn values into strings with ToString, and
 * lists with string.Join. The plain getters throw on a missing key or bad text, while the OrNull
 * and OrEmpty forms return null or an empty result. SetDateTime and GetDateTimeOrNull pair up
 * through the round-trip format.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Portal.Common
{
    public class RequisitesBase : Dictionary<string, string>
    {
        public RequisitesBase() : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        /// <summary>
        /// Uses the caller's comparer instead of the default case-insensitive one.
        /// </summary>
        public RequisitesBase(IEqualityComparer<string> comparer) : base(comparer)
        {
        }

        public RequisitesBase(IDictionary<string, string> dictionary)
            : base(dictionary, StringComparer.OrdinalIgnoreCase)
        {
        }

        public RequisitesBase(IDictionary<string, string> dictionary, StringComparer stringCompararer)
            : base(dictionary, stringCompararer)
        {
        }

        public void SetValue<T>(string name, T value)
        {
            // Overwrites any existing value; a null reference value throws NullReferenceException
            // on ToString.
            this[name] = value.ToString();
        }


        public void SetValueIfNotPresent<T>(string name, T value)
        {
            // Keeps an existing entry even when its value is empty.
            if (!ContainsKey(name)) this[name] = value.ToString();
        }

        public bool HasNotEmptyValue(string name)
        {
            return TryGetValue(name, out var value) && !string.IsNullOrWhiteSpace(value);
        }

        public bool HasValueOfLength(string name, int length)
        {
            // A present key whose value is null gives false.
            return TryGetValue(name, out var value) && value?.Length == length;
        }

        public bool GetBooleanValue(string name)
        {
            // Throws KeyNotFoundException for a missing key and an exception for text that
            // bool.Parse rejects; GetGuidValue behaves the same way with Guid.Parse.
            return bool.Parse(this[name]);
        }

        public Guid GetGuidValue(string name)
        {
            return Guid.Parse(this[name]);
        }

        public IEnumerable<Guid> GetGuidSequence(string name, char separator = ';')
        {
            return GetGuidSequence(name, new[] {separator});
        }

        public IEnumerable<Guid> GetGuidSequence(string name, params char[] separators)
        {
            var value = GetValueOrNull(name);
            // Parsing is deferred: a bad GUID throws only when the sequence is enumerated, not
            // when this method returns.
            return string.IsNullOrEmpty(value)
                ? Enumerable.Empty<Guid>()
                : value.Split(separators, StringSplitOptions.RemoveEmptyEntries).Select(Guid.Parse);
        }

        public IList<string> GetListOrEmpty(string name, char separator = ';')
        {
            return GetListOrEmpty(name, new[] {separator});
        }

        public IList<string> GetListOrEmpty(string name, params char[] separators)
        {
            var value = GetValueOrNull(name);
            // Empty pieces are dropped, so "a;;b" gives ["a", "b"]; a missing or empty value gives
            // an empty array.
            return string.IsNullOrEmpty(value) ? new string[0] : value.Split(separators, StringSplitOptions.RemoveEmptyEntries);
        }

        public void SetListIfPresent<T>(string name, List<T> values, string separator)
        {
            // Only replaces an existing key; absent keys are not added.
            if (ContainsKey(name)) this[name] = string.Join(separator, values);
        }

        public void ToLowerIfPresent(string name)
        {
            // Uses culture-sensitive ToLower; a null stored value throws.
            if (ContainsKey(name)) this[name] = this[name].ToLower();
        }

        public void SetList<T>(string name, List<T> values, string separator = ";")
        {
            this[name] = string.Join(separator, values);
        }

        public string GetValueOrNull(string name)
        {
            // A missing key leaves value null.
            TryGetValue(name, out string value);
            return value;
        }

        public int? GetIntOrNull(string name)
        {
            return TryGetValue(name, out var strValue) && int.TryParse(strValue, out var value)
                ? value
                : (int?) null;
        }

        public Guid? GetGuidOrNull(string name)
        {
            return TryGetValue(name, out var strValue) && Guid.TryParse(strValue, out var guid)
                ? guid
                : (Guid?) null;
        }

        public DateTime? GetDateTimeOrNull(string name)
        {
            // Reads invariant-culture text and keeps the DateTimeKind, matching what SetDateTime
            // writes.
            return TryGetValue(name, out var strValue) && DateTime.TryParse(strValue,
                       DateTimeFormatInfo.InvariantInfo, DateTimeStyles.RoundtripKind, out var result)
                ? result
                : (DateTime? )null;
        }

        public bool? GetBoolOrNull(string name)
        {
            return TryGetValue(name, out var strValue) && bool.TryParse(strValue, out var value)
                ? value
                : (bool?) null;
        }

        public void SetDateTime(string key, DateTime dateTime)
        {
            // "o" is the ISO 8601 round-trip format, which keeps fractional seconds and the kind.
            SetValue(key, dateTime.ToString("o"));
        }
    }
}
