// Stands in for SimpleJSON's JSONNode (the node class that JSON.Parse returns), handing the
// parsing on to Newtonsoft.Json.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JToken _token;

        JSONNode(JToken token)
        {
            _token = token;
        }

        public static JSONNode Parse(string aJSON)
        {
            return new JSONNode(JToken.Parse(aJSON));
        }

        public override string ToString()
        {
            return _token.ToString(Formatting.None);
        }
    }
}
