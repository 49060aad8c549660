// Stand-in for Unity's UnityEngine.MonoBehaviour: a script component; FrameLoop calls its own Start and Update by reflection.

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
    }
}
