// Stand-in for Torrimex's language translation toolkit, which is not part of this library:
// translations come from Translations.txt beside the program, one "text=translation" a line.
using System;
using System.Collections.Generic;
using System.IO;

namespace Torrimex.Toolkit.LanguageTranslation
{
    /// <summary>Translates the texts shown to the user</summary>
    public static class LT
    {
        private static Dictionary<string, string> _translations = Load();

        /// <summary>The translation of the text, or the text itself when it has none</summary>
        public static string GetOptional(string text)
        {
            string translation;
            return _translations.TryGetValue(text, out translation) ? translation : text;
        }

        private static Dictionary<string, string> Load()
        {
            Dictionary<string, string> translations = new Dictionary<string, string>();
            string path = Path.Combine(AppContext.BaseDirectory, "Translations.txt");
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int separator = line.IndexOf('=');
                    if (separator > 0)
                    {
                        translations[line.Substring(0, separator)] = line.Substring(separator + 1);
                    }
                }
            }
            return translations;
        }
    }
}
