// Part of the DOTween stand-in: the hidden MonoBehaviour that lets the frame loop drive the tweens.

namespace DG.Tweening
{
    internal sealed class TweenUpdater : UnityEngine.MonoBehaviour
    {
        private void Update()
        {
            DOTween.Update(UnityEngine.Time.deltaTime);
        }
    }
}
