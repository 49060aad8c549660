using CitrusFramework;

namespace Atlantis.Core
{
    /// <summary>
    /// Stands on a cell covered by a big block; the big block's own wrapper shows it.
    /// </summary>
    public class PuzzleBlockBlankWrapper : PuzzleBlockWrapper
    {
        public const float REMOVETIME = 0.3f;

        public Coordinate BlockCoord;

        public void RemoveSelf(bool immediately)
        {
            if(immediately)
            {
                Destroy(gameObject);
            }
            else
            {
                AssetManager.Instance.DeSpawn(gameObject, REMOVETIME);
            }
        }
    }
}
