// Stand-in for the SimpleJSON parser (SimpleJSON): read-only nodes over System.Text.Json; written for this project.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonElement e;

        JSONNode(JsonElement element)
        {
            e = element;
        }

        internal static JSONNode Of(JsonElement v) => v.ValueKind == JsonValueKind.Null ? null : new JSONNode(v);

        /// <summary>
        /// A missing key gives null here, while SimpleJSON returns a placeholder node that only
        /// compares equal to null.
        /// </summary>
        public JSONNode this[string key] =>
            e.ValueKind == JsonValueKind.Object && e.TryGetProperty(key, out JsonElement v) ? Of(v) : null;

        public JSONNode this[int i] =>
            e.ValueKind == JsonValueKind.Array && i >= 0 && i < e.GetArrayLength() ? Of(e[i]) : null;

        public int Count => Childs.Count();

        public IEnumerable<JSONNode> Childs =>
            e.ValueKind == JsonValueKind.Array ? e.EnumerateArray().Select(Of) :
            e.ValueKind == JsonValueKind.Object ? e.EnumerateObject().Select(p => Of(p.Value)) :
            Enumerable.Empty<JSONNode>();

        public string Value =>
            e.ValueKind == JsonValueKind.String ? e.GetString() :
            e.ValueKind == JsonValueKind.Object || e.ValueKind == JsonValueKind.Array ? string.Empty : e.GetRawText();

        public static implicit operator string(JSONNode node) => ReferenceEquals(node, null) ? null : node.Value;

        public override string ToString() => e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
    }

    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            var options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            using (JsonDocument doc = JsonDocument.Parse(text, options))
            {
                return JSONNode.Of(doc.RootElement.Clone());
            }
        }
    }
}
