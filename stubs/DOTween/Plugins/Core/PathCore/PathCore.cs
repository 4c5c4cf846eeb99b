// Stand-in for DOTween (DG.Tweening.Plugins.Core.PathCore): some of the game's files import this namespace
// (path tweens) but use nothing from it; this internal type only makes the namespace exist.
namespace DG.Tweening.Plugins.Core.PathCore
{
    internal static class PathCoreNamespace
    {
    }
}
