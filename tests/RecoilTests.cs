using UnityEngine;
using Xunit;

namespace CameraTweaks.Tests;

public class RecoilTests
{
    /// <summary>
    /// A gun of the local player's, named by its ItemBehaviour where weaponName is given, else only by its GameObject.
    /// </summary>
    static Weapon Armed(string name, string weaponName = null)
    {
        Plugin.BetterRecoil.Value = true;
        GameObject o = new(name);
        Weapon gun = o.AddComponent<Weapon>();
        (gun.akAnim, gun.playerController, gun.camAnimScript) = (true, Host.Player(), new GameObject("CameraShake").AddComponent<CameraShakeConstrains>());
        if (weaponName != null)
            o.AddComponent<ItemBehaviour>().weaponName = weaponName;
        return gun;
    }

    [Fact]
    public void TheKickGoesIntoTheAimAndComesBack()
    {
        Weapon ak = Armed("AK-K 47");
        FirstPersonController player = ak.playerController;
        ak.camAnimScript.rotateBack = false;
        ak.AltCameraRevolverAnimation();
        Host.Frames(player, 60);
        // The alternate animation kicks three times as hard, and nothing comes back while rotateBack is off.
        Assert.Equal(-6f, player.rotationX, 3);
        Assert.Equal(-1.5f, Host.Signed(player.transform.eulerAngles.y), 3);
        Assert.Equal(Quaternion.identity, ak.camAnimScript.transform.rotation);

        ak.camAnimScript.rotateBack = true;
        Host.Frames(player, 300);
        Assert.Equal(0f, player.rotationX, 3);
        Assert.Equal(0f, Host.Signed(player.transform.eulerAngles.y), 3);
    }

    [Theory]
    [InlineData(1f, 0f)] // Pulled down by half the kick, only the other half comes back, to where it was aimed.
    [InlineData(5f, 3f)] // Pulled down by more than the kick, nothing comes back, so the aim doesn't swing up.
    public void AimPulledDownLowersWhatComesBackButNeverReversesIt(float pull, float end)
    {
        Weapon ar = Armed("Rifle", " AR ");
        FirstPersonController player = ar.playerController;
        ar.camAnimScript.rotateBack = false;
        ar.CameraRevolverAnimation();
        Host.Frames(player, 60);
        player.rotationX += pull;
        ar.camAnimScript.rotateBack = true;
        Host.Frames(player, 300);
        Assert.Equal(end, player.rotationX, 3);
    }

    [Fact]
    public void AWeaponThatDoesntSwingKeepsItsCameraKick()
    {
        Weapon pistol = Armed("Pistol", "pistol");
        pistol.CameraRevolverAnimation();
        Host.Frames(pistol.playerController, 60);
        Assert.Equal(0f, pistol.playerController.rotationX);
        Assert.Equal(-2f, Host.Signed(pistol.camAnimScript.transform.eulerAngles.x), 3);
    }
}
