// Stands in for Prism (Prism.Core): Prism.Common.IParameters and ParametersBase, the key/value bag
// behind navigation and dialog parameters, written from the app's callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Prism.Common
{
    public interface IParameters : IEnumerable<KeyValuePair<string, object>>
    {
        void Add(string key, object value);
        bool ContainsKey(string key);
        int Count { get; }
        IEnumerable<string> Keys { get; }
        T GetValue<T>(string key);
        IEnumerable<T> GetValues<T>(string key);
        bool TryGetValue<T>(string key, out T value);
        object this[string key] { get; }
    }

    public abstract class ParametersBase : IParameters
    {
        readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        protected ParametersBase() { }

        /// <summary>Reads a query string such as "a=1&amp;b=2" (a leading '?' is allowed).</summary>
        protected ParametersBase(string query)
        {
            if (string.IsNullOrWhiteSpace(query))
                return;
            foreach (var pair in query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var index = pair.IndexOf('=');
                var key = Uri.UnescapeDataString(index < 0 ? pair : pair.Substring(0, index));
                var value = index < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(index + 1).Replace('+', ' '));
                Add(key, value);
            }
        }

        public object this[string key] => _entries.FirstOrDefault(e => string.Equals(e.Key, key, StringComparison.Ordinal)).Value;

        public int Count => _entries.Count;

        public IEnumerable<string> Keys => _entries.Select(e => e.Key);

        public void Add(string key, object value) => _entries.Add(new KeyValuePair<string, object>(key, value));

        public bool ContainsKey(string key) => _entries.Any(e => string.Equals(e.Key, key, StringComparison.Ordinal));

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// A value that cannot be converted is skipped here, so a later entry with the same key, or
        /// default, comes back. Prism's GetValue instead throws an InvalidCastException for the
        /// first entry whose key matches.
        /// </summary>
        public T GetValue<T>(string key)
        {
            foreach (var entry in _entries)
                if (string.Equals(entry.Key, key, StringComparison.Ordinal) && TryConvert(entry.Value, out T value))
                    return value;
            return default;
        }

        public IEnumerable<T> GetValues<T>(string key)
        {
            foreach (var entry in _entries)
                if (string.Equals(entry.Key, key, StringComparison.Ordinal) && TryConvert(entry.Value, out T value))
                    yield return value;
        }

        public bool TryGetValue<T>(string key, out T value)
        {
            foreach (var entry in _entries)
                if (string.Equals(entry.Key, key, StringComparison.Ordinal) && TryConvert(entry.Value, out value))
                    return true;
            value = default;
            return false;
        }

        static bool TryConvert<T>(object source, out T value)
        {
            value = default;
            if (source == null)
                return !typeof(T).GetTypeInfo().IsValueType || Nullable.GetUnderlyingType(typeof(T)) != null;
            if (source is T typed)
            {
                value = typed;
                return true;
            }
            var target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            try
            {
                if (target.GetTypeInfo().IsEnum)
                    value = (T)(source is string s ? Enum.Parse(target, s) : Enum.ToObject(target, source));
                else
                    value = (T)Convert.ChangeType(source, target, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException || e is ArgumentException)
            {
                return false;
            }
        }

        public override string ToString()
            => _entries.Count == 0 ? string.Empty
               : "?" + string.Join("&", _entries.Select(e => Uri.EscapeDataString(e.Key) + "=" + Uri.EscapeDataString(e.Value?.ToString() ?? string.Empty)));
    }
}
