// A stand-in for DOTween's rotation tween options.
namespace DG.Tweening.Plugins.Options;

public struct QuaternionOptions
{
}
