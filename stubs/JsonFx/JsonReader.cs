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
    }
}
