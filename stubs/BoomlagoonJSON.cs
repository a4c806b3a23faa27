// Stand-in for the Boomlagoon JSON library, on System.Text.Json.
using System.Collections;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Boomlagoon.JSON
{
    public class JSONValue
    {
        internal JsonNode Node;
        public JSONObject Obj;
        public static implicit operator JSONValue(string s) => new JSONValue { Node = JsonValue.Create(s) };
        public static implicit operator JSONValue(double d) => new JSONValue { Node = JsonValue.Create(d) };
        public static implicit operator JSONValue(bool b) => new JSONValue { Node = JsonValue.Create(b) };
        public static implicit operator JSONValue(JSONObject o) => new JSONValue { Node = o.Node.DeepClone(), Obj = o };
    }

    public class JSONObject : IEnumerable
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        internal JsonObject Node = new JsonObject();

        public void Add(string key, JSONValue value) => Node[key] = value.Node;
        public string GetString(string key) => Node[key]?.GetValue<string>();
        public double GetNumber(string key) => Node[key]?.GetValue<double>() ?? 0;
        /// <summary>
        /// Yields key and JsonNode pairs here, where Boomlagoon yields key and JSONValue pairs.
        /// </summary>
        public IEnumerator GetEnumerator() => ((IEnumerable<KeyValuePair<string, JsonNode>>)Node).GetEnumerator();
        public override string ToString() => Node.ToJsonString(options);

        // Null when the text is no JSON object.
        public static JSONObject Parse(string text)
        {
            try { return JsonNode.Parse(text) is JsonObject node ? new JSONObject { Node = node } : null; }
            catch (JsonException) { return null; }
        }
    }
}
