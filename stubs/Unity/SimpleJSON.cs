// Replacement for the SimpleJSON parser, on Newtonsoft.Json's JToken: Parse, indexers, Children and the
// conversions the project uses. A missing key or index gives an empty node (null text, 0).
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON) { return new JSONNode(JToken.Parse(aJSON)); }
    }

    public class JSONNode
    {
        readonly JToken token;

        internal JSONNode(JToken token) { this.token = token; }

        public JSONNode this[int aIndex] { get { return new JSONNode(token is JArray a && aIndex >= 0 && aIndex < a.Count ? a[aIndex] : null); } }
        public JSONNode this[string aKey] { get { return new JSONNode((token as JObject)?[aKey]); } }

        public IEnumerable<JSONNode> Children
        {
            get
            {
                if (token is JObject o) return o.Properties().Select(p => new JSONNode(p.Value));
                return token is JArray a ? a.Select(t => new JSONNode(t)) : Enumerable.Empty<JSONNode>();
            }
        }

        public string Value { get { return token is JValue v && v.Value != null ? v.ToString() : null; } }
        public int AsInt { get { return int.TryParse(Value, out int i) ? i : 0; } }

        public static implicit operator string(JSONNode d) { return d?.Value; }
        public static implicit operator int(JSONNode d) { return d == null ? 0 : d.AsInt; }
    }
}
