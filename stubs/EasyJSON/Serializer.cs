// Replaces the EasyJSON library: Serializer.Deserialize<T> fills the game's public-field classes
// (JsonClass), arrays and lists from JSON with Newtonsoft.Json's default conversions.
using Newtonsoft.Json;

namespace EasyJSON
{
    public static class Serializer
    {
        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
