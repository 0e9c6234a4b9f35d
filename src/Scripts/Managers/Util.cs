using System;

// The game's log lines for things that should not happen but are not errors (a claim that is not ready yet, a save
// that does not parse); they go to the error output, as Unity's console would show them.
public static class Util
{
    public static void LogWarningFormat(string format, params object[] args)
    {
        Console.Error.WriteLine("warning: " + (args.Length > 0 ? string.Format(format, args) : format));
    }
}
