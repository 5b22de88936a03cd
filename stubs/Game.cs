// A stand-in for the game's own classes: only the fields and methods the plugin reads and patches. The
// player's moves are plain fields that the host sets.
using DG.Tweening;
using UnityEngine;

public class FirstPersonController : MonoBehaviour
{
    public bool IsOwner;
    // The aim's pitch; its yaw is the player's own transform.
    public float rotationX;
    public float wallSlideLean;
    public readonly Transform playerCamera = new();

    // The moves. Jumping, hitting a ceiling, landing and vaulting last one frame.
    public float strafe, mouseX, slope, fallTime;
    public bool sliding, wallSliding, jumping, hitCeiling, landing, vaulting;

    float tiltAmount = 3f, slideTiltAmount = 5f, rotationAmount = 0.5f;

    void Update()
    {
        wallSlideLean = wallSliding ? 8f : 0f;
        OnControllerColliderHit();
        Jump();
        CheckForVault();
        ApplyFinalMovements();
        HandleCameraController();
        jumping = hitCeiling = landing = vaulting = false;
    }

    void HandleCameraController()
    {
        transform.rotation *= Quaternion.Euler(0f, mouseX, 0f);
        float roll = -strafe * tiltAmount - (sliding ? slideTiltAmount : 0f) - mouseX * rotationAmount - wallSlideLean;
        playerCamera.rotation = transform.rotation * Quaternion.Euler(rotationX, 0f, roll);
    }

    // The engine calls this on a collision; here only the head hitting a ceiling counts.
    void OnControllerColliderHit()
    {
        if (!hitCeiling)
            return;
        if (sliding)
            playerCamera.DOPunchRotation(new Vector3(-6f, 0f, 0f), 0.4f, 10, 1f);
        else
            playerCamera.DOPunchRotation(new Vector3(-3f, 0f, 0f), 0.3f, 10, 1f);
    }

    void Jump()
    {
        if (!jumping)
            return;
        if (wallSliding)
            playerCamera.DOPunchRotation(new Vector3(0f, 0f, 6f), 0.3f, 10, 1f);
        else if (sliding && slope > 0f)
            playerCamera.DOPunchRotation(new Vector3(-5f, 0f, 0f), 0.3f, 10, 1f);
        else if (sliding && slope < 0f)
            playerCamera.DOPunchRotation(new Vector3(-2f, 0f, 0f), 0.3f, 10, 1f);
        else if (sliding)
            playerCamera.DOPunchRotation(new Vector3(-4f, 0f, 0f), 0.3f, 10, 1f);
    }

    void ApplyFinalMovements()
    {
        if (!landing)
            return;
        if (sliding)
            playerCamera.DOPunchRotation(new Vector3(3f, 0f, 0f), 0.3f, 10, 1f);
        else
            playerCamera.DOPunchRotation(new Vector3(5f, 0f, 0f), 0.3f, 10, 1f);
        // The body dips after a long fall.
        if (fallTime > 1f)
            playerCamera.DOLocalRotate(new Vector3(10f, 0f, 0f), 0.2f, RotateMode.Fast);
    }

    void CheckForVault()
    {
        if (vaulting)
            playerCamera.DOPunchRotation(new Vector3(6f, 0f, 0f), 0.5f, 10, 1f);
    }
}

public class Weapon : MonoBehaviour
{
    public bool akAnim;
    public float duration = 0.1f;
    public FirstPersonController playerController;
    public ItemBehaviour behaviour;
    public CameraShakeConstrains camAnimScript;
    // The camera's kick a shot, up and a little to the left, since the animation subtracts it.
    Vector3 recoil = new(2f, 0.5f, 0f);

    public void CameraRevolverAnimation() => camAnimScript.transform.rotation *= Quaternion.Euler(recoil * -1f);
    public void AltCameraRevolverAnimation() => camAnimScript.transform.rotation *= Quaternion.Euler(recoil * -3f);
}

public class ItemBehaviour : MonoBehaviour
{
    public string weaponName;
}

public class CameraShakeConstrains : MonoBehaviour
{
    public bool rotateBack = true;
    public float baseSpeed = 5f;
}
