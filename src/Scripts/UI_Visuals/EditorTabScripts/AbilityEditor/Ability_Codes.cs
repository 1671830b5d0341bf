/*
 * Builds two copyable texts from the ability boxes: underlined bold titles with their details, and
 * a list of notes. Every text field edit re-reads all boxes of its kind through
 * TextChanger.InputText into the shared arrays, then FullText joins the first abilityCount entries
 * into the AB_FULL or NOTES_FULL label. The count slider hides unused boxes and rebuilds both
 * texts, and the copy buttons put a label's text on the system clipboard.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UIElements;

public class Ability_Codes : MonoBehaviour
{
    [SerializeField] UIDocument mainDocument;
    [SerializeField] TextChanger changer;

    int abilityCount = 1;
    /// <summary>
    /// These defaults stand in for boxes whose fields have not yet been edited; index i in each
    /// array matches box i.
    /// </summary>
    string[] titleArray = new string[] { "<u><b>???</b></u>", "<u><b>???</b></u>", "<u><b>???</b></u>" };
    string[] abilityArray = new string[] { string.Empty, string.Empty, string.Empty };
    string[] noteLabels = new string[] { "<u><b>Primary Notes:</b></u>", "<u><b>Secondary Notes:</b></u>", "<u><b>Tertiary Notes:</b></u>" };
    string[] noteArray = new string[] { "None", "None", "None" };

    Label fullAbility;
    Label fullNotes;

    void Start()
    {
        VisualElement htmlRoot = mainDocument.rootVisualElement;

        List<Foldout> abilityBoxes = new List<Foldout>();

        var abilityCountSlider = htmlRoot.Q<SliderInt>("AB_Code_Count");
        abilityCountSlider.RegisterValueChangedCallback(evt =>
        {
            abilityCount = evt.newValue;

            for(int i = 0; i < abilityBoxes.Count; i++)
            {
                var state = i < abilityCount;
                // Collapses an open box before hiding it.
                if (abilityBoxes[i].value && !state) abilityBoxes[i].value = false;
                abilityBoxes[i].style.display = state ? DisplayStyle.Flex : DisplayStyle.None;
            }

            FullText(fullAbility, titleArray, abilityArray);
            FullText(fullNotes, noteLabels, noteArray);
        });

        var copyButton = htmlRoot.Q<Button>("AB_Copy");
        copyButton.RegisterCallback<ClickEvent>(evt => { CopyCode(fullAbility); });

        var copyNotes = htmlRoot.Q<Button>("Note_Copy");
        copyNotes.RegisterCallback<ClickEvent>(evt => { CopyCode(fullNotes); });

        // Boxes are taken in child order; each is expected to be a Foldout whose first three
        // children are the name, details and notes fields.
        var boxList = htmlRoot.Q<VisualElement>("AB_Parent").Children();

        foreach(var child in boxList)
        {
            abilityBoxes.Add(child as Foldout);
        }

        List<TextField> namesList = new List<TextField>();
        List<TextField> detailsList = new List<TextField>();
        List<TextField> notesList = new List<TextField>();

        foreach(var child in abilityBoxes)
        {
            var innerChildren = child.Children().ToList();
            namesList.Add(innerChildren[0] as TextField);
            detailsList.Add(innerChildren[1] as TextField);
            notesList.Add(innerChildren[2] as TextField);
        }

        foreach(var child in namesList)
        {
            child.RegisterValueChangedCallback(evt =>
            {
                // Any name edit rebuilds every title from each field's current text, so the
                // callback does not need to know which box changed.
                for (int i = 0; i < titleArray.Length; i++)
                {
                    string input = changer.InputText(namesList[i].text, true);
                    titleArray[i] = $"<u><b>{(!string.IsNullOrEmpty(input) ? input : "???")}</b></u>";
                }

                FullText(fullAbility, titleArray, abilityArray);
            });
        }

        foreach(var child in detailsList)
        {
            child.RegisterValueChangedCallback(evt =>
            {
                for(int i = 0; i < abilityArray.Length; i++)
                {
                    abilityArray[i] = changer.InputText(detailsList[i].text, false);
                }

                FullText(fullAbility, titleArray, abilityArray);
            });
        }

        foreach(var child in notesList)
        {
            child.RegisterValueChangedCallback(evt =>
            {
                for (int i = 0; i < noteArray.Length; i++)
                {
                    // An empty note becomes None instead of passing through InputText.
                    noteArray[i] = string.IsNullOrEmpty(notesList[i].text)? "None" : changer.InputText(notesList[i].text, false);
                }

                FullText(fullNotes, noteLabels, noteArray);
            });
        }

        // Assigned after the callbacks are registered, which works because the callbacks read
        // these fields when they run, not when they are created.
        fullAbility = htmlRoot.Q<Label>("AB_FULL");
        fullNotes = htmlRoot.Q<Label>("NOTES_FULL");
    }

    void FullText(Label output, string[] labels, string[] content)
    {
        var mixString = new StringBuilder();

        // Only the first abilityCount entries are joined; with a count of 2 the result is label0,
        // a newline, content0, a blank line, label1, a newline, content1.
        for(int i = 0; i < abilityCount; i++)
        {
            mixString.Append(i == 0 ? "" : "\n\n");
            mixString.Append($"{labels[i]}\n");
            mixString.Append(content[i]);
        }

        output.text = mixString.ToString();
    }

    void CopyCode(Label output)
    {
        GUIUtility.systemCopyBuffer = output.text;
    }
}
