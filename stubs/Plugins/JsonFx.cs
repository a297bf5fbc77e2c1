// Stands in for JsonFx.Json (JsonReader.Read<T>, JsonWriter.Write), handing on to Newtonsoft.Json.
// Both map the public fields and properties of a class to JSON members of the same name.
using Newtonsoft.Json;

namespace JsonFx.Json
{
    public class JsonReader
    {
        public T Read<T>(string value)
        {
            return JsonConvert.DeserializeObject<T>(value);
        }
    }

    public class JsonWriter
    {
        public string Write(object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }
}
