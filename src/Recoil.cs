using System;
using System.Reflection;
using HarmonyLib;
using UnityEngine;

namespace CameraTweaks;

/// <summary>
/// All state is static and tracks a single player at a time.
/// </summary>
internal static class Recoil
{
    static readonly AccessTools.FieldRef<Weapon, Vector3> Kick = AccessTools.FieldRefAccess<Weapon, Vector3>("recoil");

    static FirstPersonController player;
    static Weapon weapon;
    static Vector2 left;  // the part put in here and not yet paid out
    /// <summary>
    /// This is the kick to return once firing stops. Aim the player pulls against it reduces it but
    /// never reverses it.
    /// </summary>
    static Vector2 owed;
    static float lastPitch, lastYaw;
    static bool haveLast;
    /// <summary>
    /// This is the duration used for the return before any shot has set it.
    /// </summary>
    static float duration = 0.1f;

    public static bool Prefix(Weapon __instance, MethodBase __originalMethod, bool __runOriginal)
    {
        // Only runs while Computerys has not cancelled this step, so the prefix Computerys put on this first cannot be overtaken by this one.
        if (!__runOriginal || !Plugin.BetterRecoil.Value || !__instance.akAnim || !Swings(__instance))
            return true;

        FirstPersonController c = __instance.playerController;
        if (c == null || !c.IsOwner)
            return true;

        // The alternate animation kicks three times as hard.
        Vector3 kick = Kick(__instance) * (__originalMethod.Name == "AltCameraRevolverAnimation" ? 3f : 1f);

        // Switching player discards the previous player's pending recoil.
        if (player != c)
        {
            player = c;
            left = owed = Vector2.zero;
            haveLast = false;
        }

        weapon = __instance;

        // The animation subtracts this, so what it subtracts is the opposite, which is the up and the away that is given back here.
        Vector2 add = new(-kick.x, -kick.y);
        left += add;
        owed += add;

        // The floor keeps the division by duration in Tick away from zero.
        duration = Mathf.Max(0.01f, __instance.duration);
        // Returning false skips the camera animation, so the kick goes only into the aim.
        return false;
    }

    static bool Swings(Weapon w)
    {
        ItemBehaviour b = w.behaviour != null ? w.behaviour : w.GetComponent<ItemBehaviour>();
        // A name is trimmed and lowercased before matching, so "AR " still counts. If no name
        // matches, the gameObject name prefixes are tried.
        string n = b != null && b.weaponName != null ? b.weaponName.Trim().ToLowerInvariant() : "";
        if (n == "ar" || n == "ak" || n == "warden")
            return true;

        string name = w.gameObject.name;
        return name.StartsWith("AR15", StringComparison.Ordinal) || name.StartsWith("AK-K", StringComparison.Ordinal) || name.StartsWith("Warden", StringComparison.Ordinal);
    }

    public static void Tick()
    {
        if (player == null)
        {
            left = owed = Vector2.zero;
            haveLast = false;
            return;
        }

        float pitch = player.rotationX;
        float yaw = player.transform.eulerAngles.y;

        if (haveLast)
        {
            owed.x = Against(owed.x, pitch - lastPitch);
            // DeltaAngle handles the wrap: going from 359 to 1 counts as +2, not -358.
            owed.y = Against(owed.y, Mathf.DeltaAngle(lastYaw, yaw));
        }

        Vector2 move = Vector2.zero;

        if (left.sqrMagnitude > 1e-8f)
        {
            // The standard one, over the part put in here only so A and W and the mouse are all still free while it comes back.
            float rate = 1f - Mathf.Exp(-Time.deltaTime * 3f / duration);
            Vector2 back = left * rate;
            left -= back;
            move += back;
        }
        else
            left = Vector2.zero;

        CameraShakeConstrains camera = weapon != null ? weapon.camAnimScript : null;

        // Owed is paid back only when there is no camera script or its rotateBack is on. The
        // factor is capped at 1, so it never overshoots.
        if (!(camera != null && !camera.rotateBack) && owed.sqrMagnitude > 1e-8f)
        {
            float speed = camera != null && camera.baseSpeed > 0f ? camera.baseSpeed : 3f;
            Vector2 back = owed * Mathf.Min(1f, speed * Time.deltaTime);
            owed -= back;
            move -= back;
        }
        else if (owed.sqrMagnitude <= 1e-8f)
        {
            owed = Vector2.zero;
        }

        if (move.sqrMagnitude > 1e-12f)
        {
            player.rotationX = Mathf.Clamp(player.rotationX + move.x, -90f, 90f);
            if (Mathf.Abs(move.y) > 1e-5f)
                player.transform.rotation *= Quaternion.Euler(0f, move.y, 0f);
        }

        // The angles are read after this frame's own move, so the next frame counts only the
        // player's own motion against owed.
        lastPitch = player.rotationX;
        lastYaw = player.transform.eulerAngles.y;
        haveLast = true;
    }

    // Only reductions.
    static float Against(float owed, float moved)
    {
        // For example, owed -3 and moved +1 gives -2, while moved +5 gives 0. The result never
        // flips sign or grows.
        if (owed < 0f && moved > 0f) return Mathf.Min(0f, owed + moved);
        if (owed > 0f && moved < 0f) return Mathf.Max(0f, owed + moved);
        return owed;
    }
}
