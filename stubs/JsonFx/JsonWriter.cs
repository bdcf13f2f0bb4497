// Stand-in for JsonFx.Json.JsonWriter (the JsonFx library); hands on to Newtonsoft.Json.
using Newtonsoft.Json;

namespace JsonFx.Json
{
    public partial class JsonWriter
    {
        private static readonly JsonSerializerSettings Settings = CreateSettings();

        private static JsonSerializerSettings CreateSettings()
        {
            JsonSerializerSettings s = new JsonSerializerSettings();
            s.ReferenceLoopHandling = ReferenceLoopHandling.Ignore;
            // A member whose getter throws is left out instead of failing the whole text.
            s.Error = delegate(object sender, Newtonsoft.Json.Serialization.ErrorEventArgs e)
            {
                e.ErrorContext.Handled = true;
            };
            return s;
        }

        /// <summary>The value as compact JSON (public fields and properties; dictionaries and hashtables as objects).</summary>
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value, Formatting.None, Settings);
        }
    }
}
