using System.Text.RegularExpressions;
using UnityEngine;

public class TextChanger : MonoBehaviour
{
    // Turns typed shorthand into rich text: **bold**, *italic*; a title stays on one line
    public string InputText(string text, bool isTitle)
    {
        // Bold goes first; the italic pattern would otherwise split "**Fire**" and leave stray
        // stars.
        string output = Regex.Replace(text, @"\*\*(.+?)\*\*", "<b>$1</b>", RegexOptions.Singleline);
        output = Regex.Replace(output, @"\*(.+?)\*", "<i>$1</i>", RegexOptions.Singleline);

        if (isTitle)
        {
            output = output.Replace("\r\n", " ").Replace('\n', ' ');
        }

        return output.Trim();
    }
}
