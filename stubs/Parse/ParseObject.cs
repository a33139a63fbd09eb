// Stand-in for the Parse SDK's ParseObject: a keyed record of a class, saved to the device's data
// folder (see ParseStore). Saving completes at once.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Parse
{
    public class ParseObject
    {
        internal string ClassName;
        internal string ObjectId;
        internal Dictionary<string, object> Values = new Dictionary<string, object>();

        public ParseObject(string className)
        {
            ClassName = className;
        }

        public object this[string key]
        {
            get { return Get<object>(key); }
            set { Values[key] = value; }
        }

        /// <summary>The value under key, converted to T; throws when the key is not set.</summary>
        public T Get<T>(string key)
        {
            object value;
            if (!Values.TryGetValue(key, out value))
            {
                throw new KeyNotFoundException("Parse: no key '" + key + "' on " + ClassName);
            }
            if (value == null || value is T)
            {
                return (T)value;
            }
            return (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }

        internal object GetValue(string key)
        {
            object value;
            return Values.TryGetValue(key, out value) ? value : null;
        }

        public virtual Task SaveAsync()
        {
            foreach (object value in Values.Values)
            {
                ParseFile file = value as ParseFile;
                if (file != null && file.Url == null)
                {
                    return Task.FromException(new InvalidOperationException("Parse: save the ParseFile before the object that holds it"));
                }
            }
            ParseStore.Save(this);
            return Task.CompletedTask;
        }
    }
}
