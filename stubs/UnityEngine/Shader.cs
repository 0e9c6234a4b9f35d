// Stand-in for UnityEngine.Shader: a shader known by name; Find gives one per name.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> byName = new Dictionary<string, Shader>();

        internal Shader() { }

        public static Shader Find(string name)
        {
            Shader s;
            if (!byName.TryGetValue(name, out s) || !s)
            {
                s = new Shader { name = name };
                byName[name] = s;
            }
            return s;
        }
    }
}
