// Stand-in for Unity's UnityEngine.UI.Button: a clickable Selectable.

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
    }
}
