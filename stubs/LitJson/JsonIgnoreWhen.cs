// Stand-in for the maker's LitJson fork (MIVEFEN.LitJson): when a JsonIgnore member is skipped.
using System;

namespace MIVEFEN.LitJson
{
    [Flags]
    public enum JsonIgnoreWhen
    {
        Serializing = 1,
        Deserializing = 2
    }
}
