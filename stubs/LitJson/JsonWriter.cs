// Stand-in for the maker's LitJson fork (MIVEFEN.LitJson): JsonWriter over Newtonsoft.Json.
using System.IO;
using System.Text;
using Newtonsoft.Json;

namespace MIVEFEN.LitJson
{
    public class JsonWriter
    {
        private readonly StringBuilder builder;
        private JsonTextWriter writer;
        private bool prettyPrint;

        public JsonWriter(StringBuilder builder)
        {
            this.builder = builder;
        }

        public bool PrettyPrint
        {
            get { return prettyPrint; }
            // Takes effect only before the first write, when Writer fixes its formatting, while
            // LitJson's writer reads the flag at every write.
            set { prettyPrint = value; }
        }

        internal JsonTextWriter Writer
        {
            get
            {
                if (writer == null) {
                    writer = new JsonTextWriter(new StringWriter(builder));
                    writer.Formatting = prettyPrint ? Formatting.Indented : Formatting.None;
                }
                return writer;
            }
        }

        public void WritePropertyName(string name) { Writer.WritePropertyName(name); Writer.Flush(); }
        public void Write(long value) { Writer.WriteValue(value); Writer.Flush(); }
        public void Write(string value) { Writer.WriteValue(value); Writer.Flush(); }
        public void Write(bool value) { Writer.WriteValue(value); Writer.Flush(); }
        public void Write(double value) { Writer.WriteValue(value); Writer.Flush(); }
    }
}
