// Stand-in for the SmartLocalization kit, a working replacement: language files in the plain
// key=value form, read from the Languages folder beside the built game.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SmartLocalization
{
    public delegate void ChangeLanguageEventHandler(LanguageManager languageManager);

    public class LanguageManager
    {
        static LanguageManager instance;
        Dictionary<string, string> texts;

        public static LanguageManager Instance => instance ??= new LanguageManager();
        public static bool HasInstance => instance != null;
        public event ChangeLanguageEventHandler OnChangeLanguage;

        LanguageManager() => Load("en");

        /// <summary>Loads that language's file (a code with no file keeps English) and raises the event.</summary>
        public void ChangeLanguage(string languageCode)
        {
            if (!Load(languageCode)) Load("en");
            OnChangeLanguage?.Invoke(this);
        }

        public string GetTextValue(string key) => texts.TryGetValue(key, out string value) ? value : null;

        bool Load(string languageCode)
        {
            string path = Path.Combine(AppContext.BaseDirectory, "Languages", languageCode + ".txt");
            if (!File.Exists(path)) return false;
            texts = File.ReadAllLines(path).Where(l => l.Contains('=')).ToDictionary(l => l.Split('=', 2)[0].Trim(), l => l.Split('=', 2)[1].Trim());
            return true;
        }
    }
}
