/*
 * Shorthand JsonWriter extensions that write a property name followed by its value in one call,
 * with overloads for long, string, bool and double so the matching Write overload is picked.
 */
namespace MIVEFEN.LitJson.Extensions
{
  public static class Extensions
  {
    public static void WriteProperty(this JsonWriter w, string name, long value)
    {
      w.WritePropertyName(name);
      w.Write(value);
    }
  
    public static void WriteProperty(this JsonWriter w, string name, string value)
    {
      w.WritePropertyName(name);
      w.Write(value);
    }

    public static void WriteProperty(this JsonWriter w, string name, bool value)
    {
      w.WritePropertyName(name);
      w.Write(value);
    }
  
    public static void WriteProperty(this JsonWriter w, string name, double value)
    {
      w.WritePropertyName(name);
      w.Write(value);
    }
  }
}
