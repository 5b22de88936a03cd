// A stand-in for the DOTween tweening library: starting a tween only records it with its target, so the
// host can tell which camera effects started; nothing animates.
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening;

public class Tween
{
    public object target;
}

public class Tweener : Tween
{
}

public enum RotateMode { Fast }

public static class DOTween
{
    public static readonly List<Tween> Started = [];
}

public static class ShortcutExtensions
{
    public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        => Start(new Tweener(), target);

    public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        => Start(new TweenerCore<Quaternion, Vector3, QuaternionOptions>(), target);

    static T Start<T>(T tween, Transform target) where T : Tween
    {
        tween.target = target;
        DOTween.Started.Add(tween);
        return tween;
    }
}
