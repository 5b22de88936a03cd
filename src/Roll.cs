using HarmonyLib;
using UnityEngine;

namespace CameraTweaks;

// The camera never rolls for the other players, so this is entirely on your end.
internal static class Roll
{
    static readonly AccessTools.FieldRef<FirstPersonController, float> Tilt = AccessTools.FieldRefAccess<FirstPersonController, float>("tiltAmount");
    static readonly AccessTools.FieldRef<FirstPersonController, float> SlideTilt = AccessTools.FieldRefAccess<FirstPersonController, float>("slideTiltAmount");
    static readonly AccessTools.FieldRef<FirstPersonController, float> Mouse = AccessTools.FieldRefAccess<FirstPersonController, float>("rotationAmount");

    /// <summary>
    /// The values are captured once, from the first owned controller. Later controllers get those
    /// same values back, not their own.
    /// </summary>
    static bool known;
    static float tilt, slideTilt, mouse;

    public static void Prefix(FirstPersonController __instance)
    {
        // Only the local player's controller is changed.
        if (!__instance.IsOwner)
            return;

        if (!known)
        {
            known = true;

            // Whatever the game is using for these at the time, so a sensitivity or a tilt amount that was already 0 stays 0.
            tilt = Tilt(__instance);
            slideTilt = SlideTilt(__instance);
            mouse = Mouse(__instance);
        }

        // The values are written on every call, so turning NoTilt off in the config brings the
        // saved amounts back without a restart.
        Tilt(__instance) = Plugin.NoTilt.Value ? 0f : tilt;
        SlideTilt(__instance) = Plugin.NoTilt.Value ? 0f : slideTilt;
        Mouse(__instance) = Plugin.NoTilt.Value ? 0f : mouse;

        // The wall slide lean has nothing to restore, so it can just stay 0.
        if (Plugin.NoTilt.Value)
            __instance.wallSlideLean = 0f;
    }
}
