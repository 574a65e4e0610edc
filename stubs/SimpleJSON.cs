// Stand-in for SimpleJSON: JSONNode over Newtonsoft.Json.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JToken token;

        JSONNode(JToken token)
        {
            this.token = token;
        }

        public static JSONNode Parse(string text) => new JSONNode(JToken.Parse(text));
        public int Count => token.Children().Count();
        public JSONNode this[int index] => new JSONNode(token[index]);
        public JSONNode this[string key] => new JSONNode(token[key]);
        public string Value => (string)token;
    }
}
