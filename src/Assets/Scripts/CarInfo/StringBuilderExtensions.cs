/*
 * StringBuilder helpers: RemoveLast drops the final character, and AppendExtended lets an
 * IAppendable write itself into a call chain.
 */
using System.Text;

public static class StringBuilderExtensions
{
    public static StringBuilder RemoveLast(this StringBuilder builder)
    {
        return builder.Remove(builder.Length - 1, 1);
    }

    public static StringBuilder AppendExtended(this StringBuilder builder, IAppendable appendable)
    {
        return appendable.AppendTo(builder);
    }
}
