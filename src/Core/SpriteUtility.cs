/*
 * Loads a Sprite by resource path with Resources.Load; null when nothing matches.
 */
using UnityEngine;

namespace Atlantis
{
    public static class SpriteUtility
    {
        public static Sprite GetSprite(string name)
        {
            return Resources.Load<Sprite>(name);
        }
    }
}
