/*
 * Drives the editor view of a fresh Scene, since xUnit builds a new instance for each test. The
 * tests check the ability code and notes text, what the copy buttons put on the clipboard, and the
 * card preview's names, states and layout.
 */
using UnityEngine;
using UnityEngine.UIElements;
using Xunit;

// Tests change the console, the clipboard and the home folder: one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AbilityTests
{
    readonly Scene scene = new Scene();

    T Main<T>(string name) where T : VisualElement => scene.main.rootVisualElement.Q<T>(name);

    string Card(string name) => scene.card.rootVisualElement.Q<Label>(name).text;

    [Fact]
    public void AbilityCodeJoinsCountedAbilitiesWithTextChangerRules()
    {
        // AB_3 is opened before the count drops to 2, so the test can see that a hidden foldout is
        // also closed.
        Main<Foldout>("AB_3").value = true;
        scene.Send("AB_Code_Count 2");
        // Setting value directly raises the same ChangeEvent as Send, through the stub's value
        // setter.
        Main<TextField>("AB_1_Name").value = "**Fire**\n*Ball*";
        Main<TextField>("AB_1_Details").value = "Deals\n**big** damage";
        // The value reaches the field as " Heals ", with its spaces; the expected text holds
        // "Heals".
        scene.Send("AB_2_Details  Heals ");
        scene.Send("AB_3_Name Unused");

        // Expects each counted ability's name passed through the TextChanger title rules inside
        // <u><b>, then its details, with a blank line between abilities. The empty second name
        // gives "???", and the third ability is left out.
        Assert.Equal("<u><b><b>Fire</b> <i>Ball</i></b></u>\nDeals\n<b>big</b> damage\n\n<u><b>???</b></u>\nHeals", Main<Label>("AB_FULL").text);
        Assert.Equal((DisplayStyle.Flex, DisplayStyle.None, false), (Main<Foldout>("AB_2").style.display, Main<Foldout>("AB_3").style.display, Main<Foldout>("AB_3").value));
    }

    [Fact]
    public void CopyButtonsPutCodeAndNotesOnTheClipboard()
    {
        scene.Send("AB_1_Name Fire");
        scene.Send("AB_1_Notes Once a turn");

        scene.Send("AB_Copy");
        Assert.Equal("<u><b>Fire</b></u>\n", GUIUtility.systemCopyBuffer);
        scene.Send("Note_Copy");
        Assert.Equal("<u><b>Primary Notes:</b></u>\nOnce a turn", GUIUtility.systemCopyBuffer);
    }

    [Fact]
    public void CardPreviewShowsNamesStatesAndCount()
    {
        scene.Send("Secondary_Name Shield");
        scene.Send("Secondary_Active true");
        Assert.Equal(("Shield", "Secondary Active"), (Card("Name_2"), Card("State_2")));
        // Sends an empty string, so the card falls back to "???".
        scene.Send("Secondary_Name ");
        scene.Send("Secondary_Active false");
        Assert.Equal(("???", "Secondary Passive"), (Card("Name_2"), Card("State_2")));

        var second = Main<Foldout>("Secondary");
        var data = scene.card.rootVisualElement.Q<VisualElement>("Data").style;
        second.value = true;
        scene.Send("AbilityCount 1");
        Assert.Equal((DisplayStyle.None, -205f), (second.style.display, data.bottom));
        scene.Send("AbilityCount 2");
        // Showing the second foldout again also leaves it closed; the Data bottom offsets per
        // count are expected as fixed values.
        Assert.Equal((DisplayStyle.Flex, false, -101f), (second.style.display, second.value, data.bottom));
        scene.Send("AbilityCount 3");
        Assert.Equal(0f, data.bottom);
    }
}
