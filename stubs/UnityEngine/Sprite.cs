// Stand-in for Unity's UnityEngine.Sprite: an image asset known only by its name (the art is not here).

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
    }
}
