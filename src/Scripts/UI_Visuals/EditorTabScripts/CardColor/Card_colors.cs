/*
 * Applies category and color choices from the editor document to the card preview. A category
 * dropdown retints the data panel and resizes and replaces the icon from the matching
 * Category_Editor asset. A toggle group chooses between text color and name-background tint; three
 * RGB sliders edit the chosen target, and each target keeps its own slider values, which are
 * reloaded into the sliders on switching.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UIElements;

public class Card_colors : MonoBehaviour
{
    [SerializeField] UIDocument mainDocument;
    [SerializeField] UIDocument cardDocument;

    IStyle _icon;
    IStyle _abilities;
    [SerializeField] List<Category_Editor> categories;
    IStyle _name;
    IStyle _title;
    IStyle _background;

    /// <summary>
    /// Stored 0 to 255 slider values for the text color and the background tint, both starting
    /// white.
    /// </summary>
    int[] textSlide = new int[] {255,255,255};
    int[] backSlide = new int[] {255,255,255};

    ToggleButtonGroup _colorGroup;
    ToggleButtonGroupState defState;
    SliderInt[] colorSliders;

    private void Start()
    {
        var cVisual = cardDocument.rootVisualElement;
        _icon = cVisual.Q<VisualElement>("Icon").style;
        _abilities = cVisual.Q<VisualElement>("Data").style;
        _name = cVisual.Q<Label>("Name").style;
        _title = cVisual.Q<Label>("Title").style;
        _background = cVisual.Q<VisualElement>("Name_Holder").style;

        VisualElement html = mainDocument.rootVisualElement;
        var selectCategory = html.Q<DropdownField>("Categories");
        selectCategory.RegisterValueChangedCallback(evt => { ChangeCategory(evt.newValue); });

        _colorGroup = html.Q<ToggleButtonGroup>("ColorToggle");
        _colorGroup.RegisterValueChangedCallback(evt => { SetSliders(evt.newValue); });

        // The group's starting state is treated as text-color mode; any other state means
        // background mode.
        defState = _colorGroup.value;
        colorSliders = new SliderInt[] { html.Q<SliderInt>("Red"), html.Q<SliderInt>("Green"), html.Q<SliderInt>("Blue") };

        foreach(var slider in colorSliders)
        {
            slider.RegisterValueChangedCallback(evt => { ChangeColor(); });
        }
    }

    void ChangeCategory(string value)
    {
        Category_Editor temp = null;

        // Matches the dropdown text against asset names and takes the first match.
        foreach (var cat in categories)
        {
            if (cat.name == value)
            {
                temp = cat;
                break;
            }
        }

        _abilities.unityBackgroundImageTintColor = temp.cardColor;
        _icon.width = temp.newSize.x;
        _icon.height = temp.newSize.y;
        _icon.backgroundImage = new StyleBackground(temp.icon);
    }

    void ChangeColor()
    {
        bool toggleState = _colorGroup.value == defState;
        int[] array = toggleState ? textSlide : backSlide;

        for (int i = 0; i < array.Length; i++)
        {
            array[i] = colorSliders[i].value;
        }

        // Slider values are scaled to 0 to 1, e.g. 128 gives about 0.502; the background tint gets
        // alpha 0.8 while text stays opaque.
        Color newColor = new Color(Mathf.Clamp01(array[0] / 255f), Mathf.Clamp01(array[1] / 255f), Mathf.Clamp01(array[2] / 255f), toggleState ? 1f : 0.8f);

        if (toggleState)
        {
            _name.color = newColor;
            _title.color = newColor;
        }
        else
        {
            _background.unityBackgroundImageTintColor = newColor;
        }
    }

    void SetSliders(ToggleButtonGroupState value)
    {
        var state = _colorGroup.value == defState;
        int[] update = state ? textSlide : backSlide;

        for(int i = 0; i < update.Length; i++)
        {
            // Setting without notify keeps ChangeColor from firing per slider and copying
            // half-updated values into the newly selected array.
            colorSliders[i].SetValueWithoutNotify(update[i]);
        }
    }
}
