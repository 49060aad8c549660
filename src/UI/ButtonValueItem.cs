/*
 * Shows an integer on a Unity button, keeps that number for ItemValue, and enables or disables the
 * button with its label tinted to match.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Atlantis.UI
{
    public class ButtonValueItem : MonoBehaviour
    {
        public Text m_ButtonText;
        public Text m_ValueText;

        public Button m_Button;

        private int m_ItemValue;
        public int ItemValue { get { return m_ItemValue; } }

        public void SetActive(bool isactive)
        {
            this.gameObject.SetActive(isactive);
        }

        public void SetButtonValue(int value)
        {
            // The stored number and the label text are set together from the same value.
            m_ItemValue = value;
            m_ValueText.text = value.ToString();
        }

        public void SetButtonDisable(bool disable)
        {
            m_Button.interactable = !disable;
            // The label takes its colour from the button's own color block, so it follows the
            // disabled or normal tint.
            if (disable)
            {
                m_ButtonText.color = m_Button.colors.disabledColor;
            }
            else
            {
                m_ButtonText.color = m_Button.colors.normalColor;
            }
        }
    }
}
