/*
 * Times code with one shared stopwatch: Start resets it, records a name and runs it, and Stop
 * halts it. Calls to either only take effect in builds that define DEBUG_TIMES.
 */
using System.Diagnostics;
using System.Collections.Generic;

public static class QuickStopwatch
{
  private static Stopwatch stopwatch = new Stopwatch();
  private static string name;

  private static Dictionary<string, Stopwatch> stopwatches;

  [Conditional("DEBUG_TIMES")]
  public static void Start(string watchName)
  {
    // Stopping first lets a new Start interrupt a running measurement.
    if (stopwatch.IsRunning)
    {
      stopwatch.Stop();
    }

    stopwatch.Reset();
    name = watchName;
    stopwatch.Start();
  }

  [Conditional("DEBUG_TIMES")]
  public static void Stop()
  {
    stopwatch.Stop();
  }

  private static string GetTag()
  {
    return "[Stopwatch] ";
  }
}
