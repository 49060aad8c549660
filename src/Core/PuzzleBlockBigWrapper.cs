using UnityEngine;
using UnityEngine.UI;

namespace Atlantis.Core
{
    /// <summary>
    /// Shows a big block over the cells it covers, with its life as a number.
    /// </summary>
    public class PuzzleBlockBigWrapper : MonoBehaviour
    {
        private CoreBigBlock m_block;

        public Coordinate Coord;
        public Text LifeText;

        public void Init(BlockWrapperInitArg arg, CoreBigBlock block)
        {
            m_block = block;
            Coord = arg.Coord;
            float offset = (block.Data.Size - 1) * 0.5f * CoreUtility.CELLSIZE;
            transform.localPosition = (Vector3)CoreUtility.CoordinateToPosition(Coord) + new Vector3(offset, offset);
            LifeText = gameObject.AddComponent<Text>();
            Refresh(true);
        }

        public void Refresh(bool isIgnoreAnim)
        {
            LifeText.text = m_block.Life.ToString();
        }

        public void Remove(bool immediately)
        {
            Destroy(gameObject);
        }

        /// <summary>
        /// The life number sits at the big block's centre.
        /// </summary>
        public Vector3 GetLifeNumPos()
        {
            return transform.position;
        }
    }
}
