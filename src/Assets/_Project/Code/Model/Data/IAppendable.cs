/*
 * Types implementing it write their text into a StringBuilder and return a builder.
 */
using System.Text;

public interface IAppendable
{
    StringBuilder AppendTo(StringBuilder builder);
}
