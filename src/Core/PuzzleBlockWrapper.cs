using UnityEngine;
using UnityEngine.UI;

namespace Atlantis.Core
{
    /// <summary>
    /// Shows a cell's block: an Image whose sprite is named after the block's data, and an
    /// Animator for its emotions. An empty cell has a wrapper with no sprite.
    /// </summary>
    public class PuzzleBlockWrapper : MonoBehaviour
    {
        protected PuzzlePanScene m_panScene;

        public CoreBlock Block;
        public Image Image;
        public Animator Animator;

        public virtual void Init(PuzzlePanScene panScene, CoreBlock block)
        {
            m_panScene = panScene;
            Block = block;
            Image = gameObject.AddComponent<Image>();
            Animator = gameObject.AddComponent<Animator>();
            Refresh(true);
        }

        public void Refresh(bool isIgnoreAnim)
        {
            Image.sprite = Block != null && Block.Data != null ? SpriteUtility.GetSprite(Block.Data.Name) : null;
        }

        public void PlayEmotion(string emotion)
        {
            Animator.Play(emotion);
        }
    }
}
