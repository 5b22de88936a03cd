using System.IO;
using System.Linq;
using HarmonyLib;
using Xunit;

namespace CameraTweaks.Tests;

public class PluginTests
{
    [Fact]
    public void AwakeBindsTheSettingsPatchesAndSaysSo()
    {
        Assert.Contains("[Info   :CameraTweaks] CameraTweaks 1.1.3 loaded.", Host.Log.ToString());

        string config = File.ReadAllText(Host.ConfigPath);
        foreach (string entry in (string[])["NoTilt = True", "NoFallShake = True", "NoJumpShake = True", "NoVaultShake = False", "BetterRecoil = True"])
            Assert.Contains(entry, config);

        Assert.Equal(["AltCameraRevolverAnimation", "ApplyFinalMovements", "CameraRevolverAnimation", "CheckForVault", "HandleCameraController", "Jump", "OnControllerColliderHit"],
            new Harmony(Plugin.Guid).GetPatchedMethods().Select(m => m.Name).Order());
    }
}
