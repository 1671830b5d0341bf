/*
 * Mirrors ability inputs from the editor document onto the card preview. Start pairs the preview's
 * ability rows, in order, with the Primary, Secondary and Tertiary foldouts, so each foldout's
 * text field sets its row's name and its toggle sets the Active or Passive caption. A slider shows
 * only the first N foldouts and shifts the preview's data panel so N rows stay visible.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UIElements;

public class AbilityData : MonoBehaviour
{
    [SerializeField] UIDocument mainview;
    [SerializeField] UIDocument cardView;

    int abilityCount = 1;
    IStyle _cardAbilities;
    List<Foldout> _mainAbilities = new List<Foldout>();

    List<Label> activeTexts = new List<Label>();
    List<Label> abilityNames = new List<Label>();
    Label fullAbility;
    Label fullNotes;

    private void Start()
    {
        VisualElement root = cardView.rootVisualElement;
        _cardAbilities = root.Q<VisualElement>("Data").style;

        var aList = root.Q<VisualElement>("Ability_Parent").Children();

        // Each row under Ability_Parent is expected to hold the activity label first and the name
        // label second; index i in these lists matches foldout i below.
        foreach (var child in aList.ToList())
        {
            var info = child.Children().ToList();

            if (info[0] is Label label) activeTexts.Add(label);
            if (info[1] is Label name) abilityNames.Add(name);
        }

        VisualElement htmlRoot = mainview.rootVisualElement;

        var slider = htmlRoot.Q<SliderInt>("AbilityCount");
        slider.RegisterValueChangedCallback(evt => CountChange(evt.newValue));

        string[] abilityFoldoutNames = { "Primary", "Secondary", "Tertiary" };

        for (int i = 0; i < abilityFoldoutNames.Length; i++)
        {
            var foldout = htmlRoot.Q<Foldout>(abilityFoldoutNames[i]);
            _mainAbilities.Add(foldout);

            foreach (var child in foldout.Children())
            {
                // Copies the index for the callbacks; capturing the for variable directly would
                // make every callback read its final value, 3.
                int titleIndex = i;

                if (child is TextField textInput)
                {
                    textInput.RegisterValueChangedCallback(evt =>
                    {
                        // Empty input shows ??? on the card.
                        abilityNames[titleIndex].text = !string.IsNullOrEmpty(evt.newValue) ? evt.newValue : "???";
                    });
                }
                else if (child is Toggle activeToggle)
                {
                    activeToggle.RegisterValueChangedCallback(evt =>
                    {
                        activeTexts[titleIndex].text = $"{abilityFoldoutNames[titleIndex]} {(evt.newValue ? "Active" : "Passive")}";
                    });
                }
            }
        }

        fullAbility = htmlRoot.Q<Label>("AB_FULL");
        fullNotes = htmlRoot.Q<Label>("NOTES_FULL");
    }

    void CountChange(int count)
    {
        abilityCount = count;

        for (int i = 0; i < _mainAbilities.Count; i++)
        {
            bool isVisible = i < count;

            // A foldout that reappears after being hidden starts collapsed.
            if (_mainAbilities[i].style.display == DisplayStyle.None && isVisible)
            {
                _mainAbilities[i].value = false;
            }

            _mainAbilities[i].style.display = isVisible ? DisplayStyle.Flex : DisplayStyle.None;
        }

        // Moves the data panel down to hide unused rows, e.g. count 1 pushes it 205 units down;
        // counts outside 1 to 3 leave the offset unchanged.
        switch (count)
        {
            case 1:
                _cardAbilities.bottom = -205;
                break;
            case 2:
                _cardAbilities.bottom = -101;
                break;
            case 3:
                _cardAbilities.bottom = 0;
                break;
            default:
                break;
        }
    }

}
