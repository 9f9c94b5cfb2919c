/*
 * Keeps a case-insensitive map from names to values that also remembers the order in which names
 * were first added, and reads values back converted to a requested type. Two collections work
 * together: the dictionary `map` holds the values, and the list `keys` holds each name once, in
 * insertion order. Every write through the indexer or Add, and every Remove or Clear, updates
 * both. Enumeration, Values, Clone and CopyTo walk `keys` and look each name up in `map`. GetValue
 * hands the stored value to ConvertValue, which also serves other callers in the assembly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

namespace Galbenia.Web.Script
{
    /// <summary>
    /// A name → value map whose values are read back typed. Service parameters, results and
    /// data rows travel between client and server in this form.
    /// </summary>
    public interface IHashObject : IDictionary<string, object>
    {
        /// <summary>The value under name converted to T; default(T) when it is missing or null.</summary>
        T GetValue<T>(string name);

        /// <summary>The value under name converted to T; defaultValue when it is missing or null.</summary>
        T GetValue<T>(string name, T defaultValue);

        /// <summary>A copy with the same names and values (the values themselves are shared).</summary>
        IHashObject Clone();
    }

    /// <summary>
    /// Keys are compared without case (as column names of a data row are), and keys and values
    /// enumerate in the order they were first added.
    /// </summary>
    [Serializable]
    public class HashObject : IHashObject, ICloneable
    {
        /// <summary>
        /// The OrdinalIgnoreCase comparer makes "Name" and "NAME" the same entry, so lookups with
        /// any casing succeed.
        /// </summary>
        readonly Dictionary<string, object> map = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Holds each name in the spelling it was first added with; Count is taken from this list.
        /// </summary>
        readonly List<string> keys = new List<string>();

        public HashObject()
        {
        }

        /// <summary>
        /// Names and values are paired by index, so values needs at least as many items as names. A
        /// name repeated in any casing keeps its first position and takes the later value.
        /// </summary>
        public HashObject(string[] names, object[] values)
        {
            for (int i = 0; i < names.Length; i++)
            {
                this[names[i]] = values[i];
            }
        }

        public HashObject(IDictionary<string, object> values)
        {
            foreach (KeyValuePair<string, object> pair in values)
            {
                this[pair.Key] = pair.Value;
            }
        }

        public object this[string name]
        {
            get
            {
                object value;
                // A missing name leaves value null, so the getter returns null instead of
                // throwing.
                map.TryGetValue(name, out value);
                return value;
            }
            set
            {
                // Only a new name is appended, so setting "name" after "Name" overwrites the value
                // but keeps the first spelling and position.
                if (!map.ContainsKey(name))
                {
                    keys.Add(name);
                }
                map[name] = value;
            }
        }

        public ReadOnlyCollection<string> Keys
        {
            // The read-only wrapper is live: later adds and removes show through it, unlike
            // Values, which is a snapshot.
            get { return keys.AsReadOnly(); }
        }

        public ReadOnlyCollection<object> Values
        {
            get
            {
                List<object> values = new List<object>(keys.Count);
                foreach (string key in keys)
                {
                    values.Add(map[key]);
                }
                return values.AsReadOnly();
            }
        }

        ICollection<string> IDictionary<string, object>.Keys
        {
            get { return Keys; }
        }

        ICollection<object> IDictionary<string, object>.Values
        {
            get { return Values; }
        }

        public int Count
        {
            get { return keys.Count; }
        }

        bool ICollection<KeyValuePair<string, object>>.IsReadOnly
        {
            get { return false; }
        }

        public void Add(string name, object value)
        {
            // map.Add runs first, so a duplicate name throws before `keys` gains a second entry.
            map.Add(name, value);
            keys.Add(name);
        }

        public bool ContainsKey(string name)
        {
            return map.ContainsKey(name);
        }

        public bool Remove(string name)
        {
            if (!map.Remove(name))
            {
                return false;
            }
            // The stored spelling may differ from the argument, so the search ignores case.
            // Because map.Remove succeeded, the name is in the list and FindIndex returns a real
            // index.
            keys.RemoveAt(keys.FindIndex(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase)));
            return true;
        }

        public bool TryGetValue(string name, out object value)
        {
            return map.TryGetValue(name, out value);
        }

        public void Clear()
        {
            map.Clear();
            keys.Clear();
        }

        public T GetValue<T>(string name)
        {
            return GetValue<T>(name, default(T));
        }

        public T GetValue<T>(string name, T defaultValue)
        {
            object value;
            // A missing name gives defaultValue. A name stored with null or DBNull gives
            // defaultValue too, via ConvertValue.
            if (!map.TryGetValue(name, out value))
            {
                return defaultValue;
            }
            return ConvertValue<T>(value, defaultValue);
        }

        /// <summary>
        /// Converts a stored value to T: null and DBNull give defaultValue, an enum is taken from
        /// its name or number, an empty string gives defaultValue for any non-string type, and
        /// other values go through Convert with the invariant culture.
        /// </summary>
        internal static T ConvertValue<T>(object value, T defaultValue)
        {
            if (value == null || value is DBNull)
            {
                return defaultValue;
            }
            // A value already of type T is returned uncast. For int?, a boxed int also matches,
            // because `is` accepts it.
            if (value is T)
            {
                return (T)value;
            }
            return (T)ConvertValue(value, typeof(T), defaultValue);
        }

        internal static object ConvertValue(object value, Type type, object defaultValue)
        {
            if (value == null || value is DBNull)
            {
                return defaultValue;
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            // Nullable targets are unwrapped, so "5" read as int? is converted to int and then
            // boxed back.
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            string text = value as string;
            // An empty string means "no value" for every non-string type: GetValue<int>("n", 7) on
            // "" gives 7.
            if (text != null && text.Length == 0 && target != typeof(string))
            {
                return defaultValue;
            }
            if (target.IsEnum)
            {
                // Enum names match without case ("red" gives Red); numbers go through
                // Enum.ToObject.
                return text != null ? Enum.Parse(target, text, true) : Enum.ToObject(target, value);
            }
            if (target == typeof(bool) && text != null)
            {
                int number;
                // Numeric text converts to bool by zero test: "0" gives false, "2" gives true.
                // Text such as "true" falls through to Convert.ChangeType.
                if (int.TryParse(text, out number))
                {
                    return number != 0;
                }
            }
            if (target == typeof(Guid))
            {
                return new Guid(value.ToString());
            }
            if (target == typeof(string))
            {
                return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            // The invariant culture makes "1.5" read as 1.5 whatever the server's culture. Text
            // that cannot convert throws instead of giving defaultValue.
            return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        public IHashObject Clone()
        {
            // Add preserves order and spellings; the values themselves are shared with the
            // original, not copied.
            HashObject copy = new HashObject();
            foreach (string key in keys)
            {
                copy.Add(key, map[key]);
            }
            return copy;
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            foreach (string key in keys)
            {
                yield return new KeyValuePair<string, object>(key, map[key]);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        void ICollection<KeyValuePair<string, object>>.Add(KeyValuePair<string, object> item)
        {
            Add(item.Key, item.Value);
        }

        bool ICollection<KeyValuePair<string, object>>.Contains(KeyValuePair<string, object> item)
        {
            object value;
            // A pair is contained only when its key is present and its value matches by
            // object.Equals.
            return map.TryGetValue(item.Key, out value) && Equals(value, item.Value);
        }

        void ICollection<KeyValuePair<string, object>>.CopyTo(KeyValuePair<string, object>[] array, int index)
        {
            foreach (KeyValuePair<string, object> pair in this)
            {
                array[index++] = pair;
            }
        }

        bool ICollection<KeyValuePair<string, object>>.Remove(KeyValuePair<string, object> item)
        {
            return Remove(item.Key);
        }
    }
}
