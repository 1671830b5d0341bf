using UnityEngine.UIElements;
using Xunit;

// Tests change the console, the clipboard and the home folder: one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AbilityTests
{
    readonly Scene scene = new Scene();

    string Text(string name) => scene.main.rootVisualElement.Q<Label>(name).text;

    [Fact]
    public void AbilityCodeJoinsCountedAbilitiesWithTextChangerRules()
    {
        scene.Send("AB_Code_Count 2");
        scene.main.rootVisualElement.Q<TextField>("AB_1_Name").value = "**Fire**\n*Ball*";
        scene.main.rootVisualElement.Q<TextField>("AB_1_Details").value = "Deals\n**big** damage";
        scene.Send("AB_2_Details  Heals ");
        scene.Send("AB_3_Name Unused");

        Assert.Equal("<u><b><b>Fire</b> <i>Ball</i></b></u>\nDeals\n<b>big</b> damage\n\n<u><b>???</b></u>\nHeals", Text("AB_FULL"));
    }
}
