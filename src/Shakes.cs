/*
 * Harmony transpiles four FirstPersonController methods, swapping each DOPunchRotation call for a
 * static gate with the same argument list that reads its config switch on every call, so turning a
 * setting on or off needs no repatching. Punches maps each method to its gates by the order its
 * punch calls appear. In ApplyFinalMovements the single DOLocalRotate call, the high fall dip, is
 * swapped the same way.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using DG.Tweening.Core;
using HarmonyLib;
using UnityEngine;

namespace CameraTweaks;

internal static class Shakes
{
    // For each method, the gate each of its camera punches goes through, in the order they appear.
    static readonly Dictionary<string, string[]> Punches = new()
    {
        { "OnControllerColliderHit", ["CeilingHit", "CeilingHit"] },
        { "Jump",                    ["WallJump", "JumpSlope", "JumpSlope", "JumpSlope"] },
        { "ApplyFinalMovements",     ["JumpSlope", "FallShake"] },
        { "CheckForVault",           ["Vault"] },
    };

    /// <summary>
    /// The exact parameter list picks this one overload, so a call to any other DOPunchRotation
    /// overload is never matched or counted.
    /// </summary>
    static readonly MethodInfo Punch = AccessTools.Method(typeof(ShortcutExtensions), nameof(ShortcutExtensions.DOPunchRotation),
        [typeof(Transform), typeof(Vector3), typeof(float), typeof(int), typeof(float)]);
    static readonly MethodInfo LocalRotate = AccessTools.Method(typeof(ShortcutExtensions), nameof(ShortcutExtensions.DOLocalRotate),
        [typeof(Transform), typeof(Vector3), typeof(float), typeof(RotateMode)]);

    public static void Patch(Harmony h)
    {
        HarmonyMethod transpiler = new(typeof(Shakes), nameof(Transpiler));
        foreach (string m in Punches.Keys)
        {
            MethodInfo method = AccessTools.Method(typeof(FirstPersonController), m);
            if (method == null)
            {
                Plugin.Log.LogWarning($"{m} not found, its camera shake stays");
                continue;
            }

            h.Patch(method, transpiler: transpiler);
        }
    }

    static IEnumerable<CodeInstruction> Transpiler(IEnumerable<CodeInstruction> instructions, MethodBase __originalMethod)
    {
        List<CodeInstruction> code = instructions.ToList();
        string method = __originalMethod.Name;
        string[] effects = Punches[method];

        List<CodeInstruction> calls = code.Where(c => c.Calls(Punch)).ToList();
        // Gates are given out by position, so a count that differs, such as five punches in Jump
        // where four are listed, would send punches to the wrong switch; the whole method is left
        // unpatched instead.
        if (calls.Count != effects.Length)
        {
            Plugin.Log.LogWarning($"{method}: {calls.Count} camera shakes where {effects.Length} were expected, left as they are");
            return code;
        }

        for (int i = 0; i < calls.Count; i++)
        {
            // The gates are static and take the same arguments in the same order, so the stack
            // before the call stays valid and only the target changes.
            calls[i].opcode = OpCodes.Call;
            calls[i].operand = AccessTools.Method(typeof(Shakes), effects[i]);
        }

        if (method == "ApplyFinalMovements")
        {
            List<CodeInstruction> dips = code.Where(c => c.Calls(LocalRotate)).ToList();
            if (dips.Count != 1)
                Plugin.Log.LogWarning($"{method}: the high fall dip wasn't where it was expected, left as it is");
            else
            {
                dips[0].opcode = OpCodes.Call;
                dips[0].operand = AccessTools.Method(typeof(Shakes), nameof(HighFall));
            }
        }

        return code;
    }

    /// <summary>
    /// When off, no tween is made and null stands in for the tweener the call would have returned.
    /// </summary>
    static Tweener Gate(bool on, Transform t, Vector3 p, float d, int v, float e)
        => on ? t.DOPunchRotation(p, d, v, e) : null;

    public static Tweener CeilingHit(Transform t, Vector3 p, float d, int v, float e) => Gate(!Plugin.NoJumpShake.Value, t, p, d, v, e);
    public static Tweener WallJump(Transform t, Vector3 p, float d, int v, float e) => Gate(!Plugin.NoJumpShake.Value, t, p, d, v, e);
    public static Tweener JumpSlope(Transform t, Vector3 p, float d, int v, float e) => Gate(!Plugin.NoJumpShake.Value, t, p, d, v, e);
    public static Tweener FallShake(Transform t, Vector3 p, float d, int v, float e) => Gate(!Plugin.NoFallShake.Value, t, p, d, v, e);
    public static Tweener Vault(Transform t, Vector3 p, float d, int v, float e) => Gate(!Plugin.NoVaultShake.Value, t, p, d, v, e);

    /// <summary>
    /// The dip is tied to NoFallShake, the same switch as the landing shake.
    /// </summary>
    public static TweenerCore<Quaternion, Vector3, QuaternionOptions> HighFall(Transform t, Vector3 end, float d, RotateMode mode)
        => Plugin.NoFallShake.Value ? null : t.DOLocalRotate(end, d, mode);
}
