using System;
using BepInEx.Configuration;
using DG.Tweening;
using HarmonyLib;
using UnityEngine;
using Xunit;

namespace CameraTweaks.Tests;

public class ShakesTests
{
    /// <summary>
    /// Each move, made by a new local player in one frame, starts no camera effect with the setting
    /// on, and the given number with it off.
    /// </summary>
    static void Gates(ConfigEntry<bool> setting, int effects, params Action<FirstPersonController>[] moves)
    {
        foreach (Action<FirstPersonController> move in moves)
            foreach (bool on in (bool[])[true, false])
            {
                setting.Value = on;
                FirstPersonController player = Host.Player();
                move(player);
                DOTween.Started.Clear();
                Host.Frames(player);
                Assert.Equal(on ? 0 : effects, DOTween.Started.Count);
            }
    }

    [Fact]
    public void NoJumpShakeGatesTheCeilingHitsWallJumpAndSlideJumps() => Gates(Plugin.NoJumpShake, 1,
        p => p.hitCeiling = true,
        p => p.hitCeiling = p.sliding = true,
        p => p.jumping = p.wallSliding = true,
        p => (p.jumping, p.sliding, p.slope) = (true, true, 1f),
        p => (p.jumping, p.sliding, p.slope) = (true, true, -1f),
        p => p.jumping = p.sliding = true,
        p => p.landing = p.sliding = true);

    [Fact]
    public void NoFallShakeGatesTheLandingAndTheDip() => Gates(Plugin.NoFallShake, 2, p => (p.landing, p.fallTime) = (true, 2f));

    [Fact]
    public void NoVaultShakeGatesTheVault() => Gates(Plugin.NoVaultShake, 1, p => p.vaulting = true);

    // Named like a patched method, so that its one shake is counted against Jump's four.
    static void Jump(Transform camera) => camera.DOPunchRotation(new Vector3(1f, 0f, 0f), 0.3f, 10, 1f);

    [Fact]
    public void AMethodWhoseShakesDontMatchIsLeftAsItIs()
    {
        Plugin.NoJumpShake.Value = true;
        new Harmony("tests").Patch(AccessTools.Method(typeof(ShakesTests), nameof(Jump)), transpiler: new HarmonyMethod(typeof(Shakes), "Transpiler"));
        DOTween.Started.Clear();
        Jump(new Transform());
        Assert.Single(DOTween.Started);
        Assert.Contains("[Warning:CameraTweaks] Jump: 1 camera shakes where 4 were expected, left as they are", Host.Log.ToString());
    }
}
