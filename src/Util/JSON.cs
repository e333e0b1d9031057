using RestSharp;
using System.Collections;
using System.Collections.Generic;

namespace Metro_Alert.Util
{
    /// <summary>
    /// Decodes JSON text into Hashtable (objects) and ArrayList (arrays). Strings, numbers,
    /// booleans and null come back as themselves. Null, empty or malformed text gives null.
    /// </summary>
    static class JSON
    {
        public static object JsonDecode(string json)
        {
            object value;
            if (string.IsNullOrEmpty(json) || !SimpleJson.TryDeserializeObject(json, out value))
                return null;

            return Convert(value);
        }

        private static object Convert(object value)
        {
            if (value is IDictionary<string, object>)
            {
                Hashtable table = new Hashtable();
                foreach (KeyValuePair<string, object> pair in (IDictionary<string, object>)value)
                {
                    table[pair.Key] = Convert(pair.Value);
                }
                return table;
            }

            if (value is IList<object>)
            {
                ArrayList list = new ArrayList();
                foreach (object item in (IList<object>)value)
                {
                    list.Add(Convert(item));
                }
                return list;
            }

            return value;
        }
    }
}
