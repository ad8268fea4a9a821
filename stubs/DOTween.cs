// Stand-in for DOTween (DG.Tweening): src imports the namespace and calls nothing in it, so the
// namespace only has to exist, which needs one type in it.
namespace DG.Tweening
{
    internal static class DOTweenNamespace
    {
    }
}
