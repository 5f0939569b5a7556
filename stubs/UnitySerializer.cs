// Stand-in for UnitySerializer's JSON helpers, handing on to Newtonsoft.Json.
using Newtonsoft.Json;

namespace Serialization
{
    public static class UnitySerializer
    {
        public static string JSONSerialize(object item) { return JsonConvert.SerializeObject(item); }
        public static T JSONDeserialize<T>(string data) { return JsonConvert.DeserializeObject<T>(data); }
    }
}
