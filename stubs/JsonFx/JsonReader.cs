// Stands in for JsonFx's JsonReader.Deserialize<T>, handing on to Newtonsoft.Json.
using Newtonsoft.Json;

namespace JsonFx.Serialization
{
    public class JsonReader
    {
        public static T Deserialize<T>(string value)
        {
            return JsonConvert.DeserializeObject<T>(value);
        }
    }
}
