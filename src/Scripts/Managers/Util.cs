/*
 * Writes "warning: " plus the message to standard error, formatting only when arguments are
 * passed.
 */
using System;

public static class Util
{
    public static void LogWarningFormat(string format, params object[] args)
    {
        Console.Error.WriteLine("warning: " + (args.Length > 0 ? string.Format(format, args) : format));
    }
}
