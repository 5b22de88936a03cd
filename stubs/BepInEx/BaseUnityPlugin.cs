// A stand-in for the BepInEx mod loader's plugin base: it gives a plugin its logger and its config file.
using System.IO;
using System.Reflection;
using BepInEx.Configuration;
using BepInEx.Logging;
using UnityEngine;

namespace BepInEx;

[System.AttributeUsage(System.AttributeTargets.Class)]
public sealed class BepInPlugin(string GUID, string Name, string Version) : System.Attribute
{
    public string GUID { get; } = GUID;
    public string Name { get; } = Name;
    public string Version { get; } = Version;
}

public abstract class BaseUnityPlugin : MonoBehaviour
{
    protected ManualLogSource Logger { get; }
    protected ConfigFile Config { get; }

    /// <summary>
    /// The config file is named after the plugin's GUID, in BepInEx/config under the working folder.
    /// </summary>
    protected BaseUnityPlugin()
    {
        BepInPlugin info = GetType().GetCustomAttribute<BepInPlugin>();
        Logger = new(info.Name);
        Config = new(Path.Combine("BepInEx", "config", info.GUID + ".cfg"));
    }
}
