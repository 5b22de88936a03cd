// A stand-in for DOTween's typed tweener.
namespace DG.Tweening.Core;

public class TweenerCore<T1, T2, TPlugOptions> : Tweener
{
}
