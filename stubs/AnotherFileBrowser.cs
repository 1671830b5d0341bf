// Stand-in for the AnotherFileBrowser Windows file dialog: prints the filter as a prompt and reads the chosen path from standard input
using System;

namespace AnotherFileBrowser.Windows
{
    public class BrowserProperties
    {
        public string filter;
        public int filterIndex;
    }

    public class FileBrowser
    {
        public void OpenFileBrowser(BrowserProperties browserProperties, Action<string> filepath)
        {
            Console.Write($"{browserProperties.filter}: ");
            filepath((Console.ReadLine() ?? string.Empty).Trim());
        }
    }
}
