// Stand-in for the JSON types of the PlayFab client SDK (namespace PlayFab.Json): a cloud script's value and log data
// come as these (objects by key, arrays in order; whole numbers as ulong).
using System.Collections.Generic;

namespace PlayFab.Json
{
    public class JsonObject : Dictionary<string, object>
    {
        public new ICollection<string> Keys { get { return base.Keys; } }
    }

    public class JsonArray : List<object>
    {
    }
}
