// Stand-in for JsonFx.Json.JsonReader (the JsonFx library); hands on to Newtonsoft.Json.
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JsonFx.Json
{
    /// <summary>Reads one JSON value from the text given to the constructor.</summary>
    public partial class JsonReader
    {
        private readonly string mInput;

        public JsonReader(string input)
        {
            mInput = input;
        }

        /// <summary>The JSON as a T (fields and properties by name).</summary>
        public T Deserialize<T>()
        {
            return JsonConvert.DeserializeObject<T>(mInput);
        }

        /// <summary>The JSON as a Type.</summary>
        public object Deserialize(Type type)
        {
            return JsonConvert.DeserializeObject(mInput, type);
        }

        /// <summary>
        /// The JSON as plain values: objects as Dictionary&lt;string, object&gt;, arrays as object[],
        /// numbers as int, long or double, strings, bools, null.
        /// </summary>
        public object Deserialize()
        {
            return Plain(JToken.Parse(mInput));
        }

        private static object Plain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    System.Collections.Generic.Dictionary<string, object> map = new System.Collections.Generic.Dictionary<string, object>();
                    foreach (JProperty p in ((JObject)token).Properties())
                    {
                        map[p.Name] = Plain(p.Value);
                    }
                    return map;
                case JTokenType.Array:
                    JArray array = (JArray)token;
                    object[] items = new object[array.Count];
                    for (int i = 0; i < items.Length; i++)
                    {
                        items[i] = Plain(array[i]);
                    }
                    return items;
                case JTokenType.Integer:
                    long l = token.Value<long>();
                    return l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l;
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    return ((JValue)token).Value;
            }
        }
    }
}
