using UnityEngine;
using UnityEngine.UI;

namespace Atlantis.Core
{
    /// <summary>
    /// Shows a cell's block: an Image whose sprite is named after the block's data (a triggered
    /// energy block's is its second cached sprite), its buff as a child Image named after the buff,
    /// and an Animator for its emotions. An empty cell has a wrapper with no sprite.
    /// </summary>
    public class PuzzleBlockWrapper : MonoBehaviour
    {
        protected PuzzlePanScene m_panScene;

        public CoreBlock Block;
        public Image Image;
        public Animator Animator;

        private GameObject m_buff;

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
            if(Block != null && m_panScene.Pan.EnergyManager.IsTriggered(Block))
            {
                Image.sprite = SpriteUtility.GetSprite(Block.Data.CacheSprites[1]);
            }

            if(m_buff != null)
            {
                Destroy(m_buff);
                m_buff = null;
            }
            if(Block != null && Block.BuffData != null)
            {
                m_buff = new GameObject(Block.BuffData.Name);
                m_buff.transform.parent = transform;
                m_buff.transform.localPosition = Vector3.zero;
                m_buff.AddComponent<Image>().sprite = SpriteUtility.GetSprite(Block.BuffData.Name);
            }
        }

        public void PlayEmotion(string emotion)
        {
            Animator.Play(emotion);
        }
    }
}
