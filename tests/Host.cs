using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The plugin's state is static and its patches global, so it is loaded once a run and its tests never run in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CameraTweaks.Tests;

/// <summary>
/// Does the host's part: loads the plugin as the mod loader does and plays frames as the game does.
/// </summary>
static class Host
{
    public static readonly string ConfigPath = Path.Combine("BepInEx", "config", Plugin.Guid + ".cfg");
    public static readonly StringWriter Log = new();
    public static readonly GameObject Loader = new("BepInEx_Manager");

    // Runs as the test assembly loads, so every test finds the plugin loaded with a config file of its own defaults.
    [ModuleInitializer]
    internal static void Load()
    {
        if (File.Exists(ConfigPath))
            File.Delete(ConfigPath);
        Console.SetOut(Log);
        Loader.AddComponent<Plugin>();
    }

    public static FirstPersonController Player(bool owner = true)
    {
        FirstPersonController player = new GameObject("Player").AddComponent<FirstPersonController>();
        player.IsOwner = owner;
        return player;
    }

    public static void Frames(FirstPersonController player, int count = 1)
    {
        for (int i = 0; i < count; i++)
        {
            Time.deltaTime = 1f / 60f;
            player.gameObject.SendMessage("Update");
            Loader.SendMessage("Update");
        }
    }

    public static float Signed(float angle) => Mathf.DeltaAngle(0f, angle);
}
