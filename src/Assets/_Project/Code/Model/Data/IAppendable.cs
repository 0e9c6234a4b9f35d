using System.Text;

// A piece of a save string that writes itself into the builder.
public interface IAppendable
{
    StringBuilder AppendTo(StringBuilder builder);
}
