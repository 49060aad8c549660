/*
 * Drives a mole's look through animator states named after MoleState values and a return to idle.
 * It also shows a fading image of the block the mole ate.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Atlantis.Core
{
    public class PuzzleBlockMoleWrapper : PuzzleBlockWrapper
    {
        public const string IDLESTATE = "MoleNormal_Idle";
        public const float EATENTIME = 0.5f;

        public Image EatenImage;

        public void SetMoleState(MoleState state)
        {
            // The state's enum name must match an animator state name.
            Animator.Play(state.ToString());
        }

        /// <summary>
        /// Shows the eaten block's sprite over the mole and fades it out.
        /// </summary>
        public void PlayEatenSpriteAction(Sprite sprite)
        {
            // The image child is made once and reused for every later bite.
            if(EatenImage == null)
            {
                GameObject eaten = new GameObject("Eaten");
                eaten.transform.parent = transform;
                eaten.transform.localPosition = Vector3.zero;
                EatenImage = eaten.AddComponent<Image>();
            }
            EatenImage.sprite = sprite;
            // Resetting to opaque white restarts the fade from full strength for each bite.
            EatenImage.color = Color.white;
            EatenImage.DOFade(0f, EATENTIME);
        }

        public void Recover()
        {
            Animator.Play(IDLESTATE);
        }
    }
}
