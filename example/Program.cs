// Does the host's part: the mod loader loads the plugin, the game makes the local player and plays a
// few moments frame by frame, and what the camera and the aim did is printed.
using System;
using CameraTweaks;
using DG.Tweening;
using UnityEngine;

GameObject loader = new("BepInEx_Manager");
loader.AddComponent<Plugin>();

GameObject body = new("Player");
FirstPersonController player = body.AddComponent<FirstPersonController>();
player.IsOwner = true;
CameraShakeConstrains shake = new GameObject("CameraShake").AddComponent<CameraShakeConstrains>();

Console.WriteLine("Camera roll:");
Move("strafe", () => player.strafe = 1f);
Move("slide", () => player.sliding = true);
Move("slide along a wall", () => player.wallSliding = true);
Move("turn", () => player.mouseX = 4f);

Console.WriteLine("Camera shakes:");
Move("hit a ceiling", () => player.hitCeiling = true);
Move("hit a ceiling in a slide", () => player.hitCeiling = player.sliding = true);
Move("wall jump", () => player.jumping = player.wallSliding = true);
Move("slide jump up a slope", () => (player.jumping, player.sliding, player.slope) = (true, true, 1f));
Move("slide jump down a slope", () => (player.jumping, player.sliding, player.slope) = (true, true, -1f));
Move("slide jump", () => player.jumping = player.sliding = true);
Move("land from a slide jump", () => player.landing = player.sliding = true);
Move("land", () => player.landing = true);
Move("land after a long fall", () => (player.landing, player.fallTime) = (true, 2f));
Move("vault", () => player.vaulting = true);

Console.WriteLine("Recoil, a burst from the AR, then a pistol shot:");
Weapon ar = Gun("AR15", "AR");
Weapon pistol = Gun("Pistol", "pistol");
for (int frame = 0; frame < 100; frame++)
{
    if (frame is 0 or 6 or 12)
        ar.CameraRevolverAnimation();
    if (frame == 85)
        pistol.CameraRevolverAnimation();
    Frame();
    if (frame % 5 == 0 || frame == 99)
        Console.WriteLine($"  frame {frame,2}: aim pitch {player.rotationX,6:F2} yaw {Signed(body.transform.eulerAngles.y),6:F2}, camera kick pitch {Signed(shake.transform.eulerAngles.x),6:F2} yaw {Signed(shake.transform.eulerAngles.y),6:F2}");
}

// Runs one frame with the move set, then prints the camera's roll and which camera effects it started.
void Move(string name, Action set)
{
    (player.strafe, player.mouseX, player.slope, player.fallTime) = (0f, 0f, 0f, 0f);
    player.sliding = player.wallSliding = false;
    DOTween.Started.Clear();
    set();
    Frame();
    Console.WriteLine($"  {name}: roll {Signed(player.playerCamera.eulerAngles.z):F1}, camera effects started: {DOTween.Started.Count}");
}

void Frame()
{
    Time.deltaTime = 1f / 60f;
    body.SendMessage("Update");
    loader.SendMessage("Update");
}

Weapon Gun(string name, string weaponName)
{
    GameObject o = new(name);
    Weapon w = o.AddComponent<Weapon>();
    (w.akAnim, w.playerController, w.camAnimScript) = (true, player, shake);
    w.behaviour = o.AddComponent<ItemBehaviour>();
    w.behaviour.weaponName = weaponName;
    return w;
}

static float Signed(float angle) => Mathf.DeltaAngle(0f, angle);
