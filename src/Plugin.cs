using System.Reflection;
using BepInEx;
using BepInEx.Configuration;
using BepInEx.Logging;
using HarmonyLib;
using UnityEngine;

namespace CameraTweaks;

/// <summary>
/// Guid also names the Harmony instance in Awake, so every patch this plugin makes is grouped under
/// it.
/// </summary>
[BepInPlugin(Guid, Name, Version)]
public sealed class Plugin : BaseUnityPlugin
{
    public const string Guid = "brarafen.straftat.cameratweaks";
    public const string Name = "CameraTweaks";
    public const string Version = "1.1.3";

    internal static ManualLogSource Log;
    internal static Plugin Instance;

    internal static ConfigEntry<bool> NoTilt;        // the roll when you strafe, slide, slide along a wall or move the mouse sideways
    internal static ConfigEntry<bool> NoFallShake;   // landing, and the body dip after a long fall
    internal static ConfigEntry<bool> NoJumpShake;   // jumping out of a slide, a wall jump and hitting a ceiling
    internal static ConfigEntry<bool> NoVaultShake;  // vaulting over things
    internal static ConfigEntry<bool> BetterRecoil;  // the AR, AK and warden kick your aim instead of the camera

    /// <summary>
    /// The config is bound before any patch is applied, because every patched method reads these
    /// entries' Value on each call.
    /// </summary>
    void Awake()
    {
        Instance = this;
        Log = Logger;

        NoTilt = Config.Bind("Camera", "NoTilt", true,
            "On: the camera stops rolling to the side when you strafe, slide, slide along a wall or move your mouse sideways.");
        NoFallShake = Config.Bind("Camera", "NoFallShake", true, "On: no camera shake or dip when you land.");
        NoJumpShake = Config.Bind("Camera", "NoJumpShake", true, "On: no camera shake when you jump out of a slide, wall jump or hit a ceiling.");
        NoVaultShake = Config.Bind("Camera", "NoVaultShake", false, "On: no camera shake when you vault over something.");
        BetterRecoil = Config.Bind("Camera", "BetterRecoil", true,
            "On: the AR, AK and warden kick your aim instead of the camera. When you let go it comes back down by the kick you didn't pull down yourself, so taps and bursts come back to where you aimed and a pulled down spray doesn't swing below it.");

        Harmony h = new(Guid);
        Shakes.Patch(h);

        // Postfixing HandleCameraController is too late, the camera is already rotating by then, so this one is a prefix: it zeroes the roll before the camera is moved.
        h.Patch(AccessTools.Method(typeof(FirstPersonController), "HandleCameraController"),
            prefix: new HarmonyMethod(typeof(Roll), nameof(Roll.Prefix)));

        // Runs at priority 0 so the kick comes out before the camera has moved, and after Computerys.
        foreach (string m in new[] { "CameraRevolverAnimation", "AltCameraRevolverAnimation" })
        {
            // A method Weapon lacks is skipped, so that recoil animation keeps its camera kick.
            MethodInfo anim = AccessTools.Method(typeof(Weapon), m);
            if (anim != null)
                h.Patch(anim, prefix: new HarmonyMethod(typeof(Recoil), nameof(Recoil.Prefix)) { priority = Priority.Last });
        }

        Log.LogInfo($"{Name} {Version} loaded. Brarafen was here.");
        // DontSave keeps this object alive across scene loads, so Update keeps driving Recoil.Tick
        // in every match.
        gameObject.hideFlags = HideFlags.HideAndDontSave;
    }

    /// <summary>
    /// This runs every frame, even when nothing has fired. Recoil.Tick returns early while no
    /// player is set.
    /// </summary>
    void Update() => Recoil.Tick();
}
