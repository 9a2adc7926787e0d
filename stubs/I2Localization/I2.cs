// Stand-in for I2 Localization (I2.Loc): language sources with their terms, the current language,
// and the Localize component that shows a term's text.
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace I2.Loc
{
    /// <summary>
    /// Empty in this stub, whereas I2's class carries the methods that save and load settings and
    /// files.
    /// </summary>
    public class I2BasePersistentStorage
    {
    }

    public class LanguageSourceData
    {
        public List<string> languages = new List<string>();
        private readonly Dictionary<(string, string), string> translations = new Dictionary<(string, string), string>();

        public void SetTranslation(string term, string language, string text)
        {
            translations[(term, language)] = text;
        }

        public bool TryGetTranslation(string term, string language, out string text)
        {
            return translations.TryGetValue((term, language), out text);
        }
    }

    public static class LocalizationManager
    {
        public static List<LanguageSourceData> Sources = new List<LanguageSourceData>();
        private static string _currentLanguage;

        public static List<string> GetAllLanguages()
        {
            var all = new List<string>();
            foreach (var source in Sources)
                foreach (var language in source.languages)
                    if (!all.Contains(language)) all.Add(language);
            return all;
        }

        /// <summary>Changing it re-localizes every Localize.</summary>
        public static string CurrentLanguage
        {
            get { return _currentLanguage ?? (GetAllLanguages().Count > 0 ? GetAllLanguages()[0] : ""); }
            set
            {
                _currentLanguage = value;
                foreach (var o in Object.live.ToArray())
                    if (o is Localize localize) localize.OnLocalize();
            }
        }

        /// <summary>The term's text in the current language, the term itself where there is none.</summary>
        public static string GetTranslation(string term)
        {
            foreach (var source in Sources)
                if (source.TryGetTranslation(term, CurrentLanguage, out var text)) return text;
            return term;
        }
    }

    public class Localize : MonoBehaviour
    {
        public string Term;

        public void SetTerm(string primary)
        {
            Term = primary;
            OnLocalize();
        }

        public void OnLocalize()
        {
            // Only a TextMeshProUGUI on this object is filled here, while I2's Localize also
            // drives other targets such as Unity UI Text.
            var target = GetComponent<TextMeshProUGUI>();
            if (target != null && !string.IsNullOrEmpty(Term)) target.text = LocalizationManager.GetTranslation(Term);
        }
    }
}
