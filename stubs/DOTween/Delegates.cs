// Stand-in for DOTween's delegates (DG.Tweening): callbacks and the getter/setter pair of DOTween.To.

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}
