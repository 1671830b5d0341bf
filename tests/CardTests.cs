/*
 * Checks the card preview's styles: choosing a category tints Data and sets the icon's size and
 * sprite, and the colour sliders work on a text or background target, each keeping its own values.
 */
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;

public class CardTests
{
    readonly Scene scene = new Scene();

    IStyle Style(string name) => scene.card.rootVisualElement.Q<VisualElement>(name).style;

    [Fact]
    public void CategoryTintsDataAndSizesIcon()
    {
        var icon = Style("Icon");
        scene.Send("Categories Attack");
        Assert.Equal((new Color(0.8f, 0.2f, 0.2f, 1f), 64f, 64f, "Attack icon"), (Style("Data").unityBackgroundImageTintColor, icon.width, icon.height, icon.backgroundImage.sprite.name));
        scene.Send("Categories Support");
        Assert.Equal((new Color(0.2f, 0.6f, 0.9f, 1f), 48f, 56f, "Support icon"), (Style("Data").unityBackgroundImageTintColor, icon.width, icon.height, icon.backgroundImage.sprite.name));
    }

    [Fact]
    public void SlidersColourTextOrBackgroundAndComeBackPerTarget()
    {
        var red = scene.main.rootVisualElement.Q<SliderInt>("Red");
        scene.Send("Red 51");
        // 51 / 255 = 0.2, so the red channel is 0.2 while the other sliders give 1.
        Assert.Equal(new Color(0.2f, 1f, 1f, 1f), Style("Name").color);
        Assert.Equal(new Color(0.2f, 1f, 1f, 1f), Style("Title").color);

        // Switching the target to the background loads that target's values into the sliders, so
        // Red reads 255 again.
        scene.Send("ColorToggle 1");
        Assert.Equal(255, red.value);
        scene.Send("Green 0");
        Assert.Equal(new Color(1f, 0f, 1f, 0.8f), Style("Name_Holder").unityBackgroundImageTintColor);

        scene.Send("ColorToggle 0");
        // Switching back restores the text target's 51 and 255, so each target's values survive
        // the switch.
        Assert.Equal((51, 255), (red.value, scene.main.rootVisualElement.Q<SliderInt>("Green").value));
    }
}
