/*
 * Builds a ButtonValueItem by hand and checks that it shows its value, follows its button's
 * colours when disabled or enabled, and hides and shows its game object.
 */
using Atlantis.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ButtonValueItemTests
{
    /// <summary>
    /// The component's label, value text and button fields are wired here by hand, because the
    /// methods under test read them.
    /// </summary>
    private static ButtonValueItem Make()
    {
        GameObject go = new GameObject("b");
        ButtonValueItem item = go.AddComponent<ButtonValueItem>();
        item.m_ButtonText = new GameObject("label").AddComponent<Text>();
        item.m_ValueText = new GameObject("value").AddComponent<Text>();
        item.m_Button = go.AddComponent<Button>();
        return item;
    }

    [Fact]
    public void SetButtonValueShowsTheNumber()
    {
        ButtonValueItem item = Make();

        // The number is both shown as text and kept as ItemValue.
        item.SetButtonValue(42);

        Assert.Equal("42", item.m_ValueText.text);
        Assert.Equal(42, item.ItemValue);
    }

    [Fact]
    public void SetButtonDisableTakesTheButtonsColours()
    {
        ButtonValueItem item = Make();
        ColorBlock colors = item.m_Button.colors;
        // Normal and disabled colours are set to clearly different values so that using the wrong
        // one is caught.
        colors.normalColor = new Color(1f, 0f, 0f);
        colors.disabledColor = new Color(0.2f, 0.2f, 0.2f, 0.5f);
        item.m_Button.colors = colors;

        item.SetButtonDisable(true);
        Assert.False(item.m_Button.interactable);
        Assert.Equal(colors.disabledColor, item.m_ButtonText.color);

        item.SetButtonDisable(false);
        Assert.True(item.m_Button.interactable);
        // Enabling again brings back the button's normal colour, not the label's earlier colour.
        Assert.Equal(colors.normalColor, item.m_ButtonText.color);
    }

    [Fact]
    public void SetActiveHidesAndShows()
    {
        ButtonValueItem item = Make();

        item.SetActive(false);
        Assert.False(item.gameObject.activeSelf);

        item.SetActive(true);
        Assert.True(item.gameObject.activeSelf);
    }
}
