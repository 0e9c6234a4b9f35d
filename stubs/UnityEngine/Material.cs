// Stand-in for UnityEngine.Material: keeps its shader and property values ("_Color", "_MainTex").
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        internal Material() { }

        public Shader shader { get; set; }

        public Color color
        {
            get { Color c; return colors.TryGetValue("_Color", out c) ? c : Color.white; }
            set { colors["_Color"] = value; }
        }

        public Texture mainTexture
        {
            get { Texture t; return textures.TryGetValue("_MainTex", out t) ? t : null; }
            set { textures["_MainTex"] = value; }
        }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetVector(string name, Vector4 value) { vectors[name] = value; }
        public void SetColor(string name, Color value) { colors[name] = value; }

        // A renderer's own copy of a material, as Renderer.material makes it.
        internal Material Copy()
        {
            var m = new Material { name = name, shader = shader };
            foreach (var kv in floats) m.floats[kv.Key] = kv.Value;
            foreach (var kv in vectors) m.vectors[kv.Key] = kv.Value;
            foreach (var kv in colors) m.colors[kv.Key] = kv.Value;
            foreach (var kv in textures) m.textures[kv.Key] = kv.Value;
            return m;
        }
    }
}
