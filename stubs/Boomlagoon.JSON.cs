// Stand-in for the Boomlagoon JSON asset, which can't be had here: the parts that the scripts call,
// with the parsing handed to System.Text.Json.
using System.Text.Json;

namespace Boomlagoon.JSON
{
    public class JSONObject
    {
        private readonly JsonElement element;

        public JSONObject(JsonElement element) => this.element = element;

        public static JSONObject Parse(string text) => new JSONObject(JsonDocument.Parse(text).RootElement);

        public JSONArray GetArray(string key) => new JSONArray(element.GetProperty(key));

        public string GetString(string key) => element.GetProperty(key).GetString();
    }

    public class JSONArray
    {
        private readonly JsonElement element;

        public JSONArray(JsonElement element) => this.element = element;

        public int Length => element.GetArrayLength();

        public JSONValue this[int index] => new JSONValue(element[index]);
    }

    public class JSONValue
    {
        private readonly JsonElement element;

        public JSONValue(JsonElement element) => this.element = element;

        public JSONObject Obj => new JSONObject(element);

        // The value's JSON text: a string keeps its quotes.
        public override string ToString() => element.GetRawText();
    }
}
