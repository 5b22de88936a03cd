using Xunit;

namespace CameraTweaks.Tests;

public class RollTests
{
    [Fact]
    public void NoTiltStopsOnlyTheLocalPlayersRollUntilTurnedOff()
    {
        FirstPersonController mine = Host.Player(), other = Host.Player(owner: false);
        foreach (FirstPersonController p in (FirstPersonController[])[mine, other])
            (p.strafe, p.mouseX, p.sliding, p.wallSliding) = (1f, 2f, true, true);

        Plugin.NoTilt.Value = true;
        Host.Frames(mine);
        Host.Frames(other);
        Assert.Equal(0f, Host.Signed(mine.playerCamera.eulerAngles.z), 3);
        Assert.Equal(-17f, Host.Signed(other.playerCamera.eulerAngles.z), 3);

        Plugin.NoTilt.Value = false;
        Host.Frames(mine);
        Assert.Equal(-17f, Host.Signed(mine.playerCamera.eulerAngles.z), 3);
    }
}
