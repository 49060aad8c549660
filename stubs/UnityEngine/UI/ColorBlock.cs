// Stand-in for Unity's UnityEngine.UI.ColorBlock: the tints a Selectable shows in its states.

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor;
        public Color disabledColor;

        // White when normal, a translucent grey when disabled, as Unity's defaults.
        public static ColorBlock defaultColorBlock
        {
            get
            {
                ColorBlock block = new ColorBlock();
                block.normalColor = Color.white;
                block.disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f);
                return block;
            }
        }
    }
}
