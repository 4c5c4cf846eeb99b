// Stand-in for DOTween (DG.Tweening.Core): the getter/setter delegates that DOTween.To takes.
namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}
