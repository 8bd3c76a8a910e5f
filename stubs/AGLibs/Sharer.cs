// Stands in for the plugin library's share sheet: shared texts are kept.
using System.Collections.Generic;

namespace AGLibs
{
    public static class Sharer
    {
        public static readonly List<string> sharedTexts = new List<string>();

        public static void Share(string _text)
        {
            sharedTexts.Add(_text);
        }
    }
}
