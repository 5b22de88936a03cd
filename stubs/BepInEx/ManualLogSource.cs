// A stand-in for the BepInEx mod loader's log source: it writes to the console, as the loader's console does.
using System;

namespace BepInEx.Logging;

public class ManualLogSource(string sourceName)
{
    public void LogInfo(object data) => Console.WriteLine($"[Info   :{sourceName}] {data}");
    public void LogWarning(object data) => Console.WriteLine($"[Warning:{sourceName}] {data}");
}
