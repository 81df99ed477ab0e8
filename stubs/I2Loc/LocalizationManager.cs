// The localisation replacement: a small working stand-in for the localisation package (namespace
// I2.Loc), which can't be had. Only the members the game calls.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace I2.Loc
{
    public delegate void OnLocalizeCallback();

    /// <summary>
    /// The current language and the translations of the terms file (Resources/Terms.tsv). The
    /// language chosen is kept in PlayerPrefs, so it is the one a later start begins with.
    /// </summary>
    public static class LocalizationManager
    {
        public const string TermsResource = "Terms";
        const string LanguagePrefsKey = "I2 Language";

        /// <summary>
        /// Raised when the language changes or the terms are read again, after every enabled
        /// Localize has taken its new text.
        /// </summary>
        public static event OnLocalizeCallback OnLocalizeEvent;

        static List<LanguageSource> sources;
        static string currentLanguage = string.Empty;
        static readonly List<Localize> enabledLocalizes = new List<Localize>();

        public static List<LanguageSource> Sources
        {
            get { InitializeIfNeeded(); return sources; }
        }

        public static string CurrentLanguage
        {
            get { InitializeIfNeeded(); return currentLanguage; }
        }

        /// <summary>
        /// Reads the terms file on first use and starts in the saved language, else the file's first.
        /// </summary>
        public static void InitializeIfNeeded()
        {
            if (sources != null)
            {
                return;
            }
            sources = new List<LanguageSource> { new LanguageSource(TermsResource) };

            List<string> languages = GetAllLanguages();
            string saved = PlayerPrefs.GetString(LanguagePrefsKey, string.Empty);
            currentLanguage = languages.Contains(saved) ? saved : languages.Count > 0 ? languages[0] : string.Empty;
        }

        /// <summary>
        /// The names of the languages of the terms, in the file's order.
        /// </summary>
        public static List<string> GetAllLanguages()
        {
            InitializeIfNeeded();
            return sources[0].languageNames.Distinct().ToList();
        }

        /// <summary>
        /// The code of a language by name (e.g. "English" gives "en"); empty for one not in the terms.
        /// </summary>
        public static string GetLanguageCode(string language)
        {
            InitializeIfNeeded();
            int index = sources[0].languageNames.IndexOf(language);
            return index >= 0 ? sources[0].languageCodes[index] : string.Empty;
        }

        /// <summary>
        /// Makes the language current (remembered for later starts unless told otherwise) and,
        /// if it changed or when forced, relocalizes every label and raises OnLocalizeEvent.
        /// The code is the language's own (GetLanguageCode), so the name alone tells a change.
        /// </summary>
        public static void SetLanguageAndCode(string LanguageName, string LanguageCode, bool RememberLanguage = true, bool Force = false)
        {
            InitializeIfNeeded();
            if (RememberLanguage)
            {
                PlayerPrefs.SetString(LanguagePrefsKey, LanguageName);
            }
            if (!Force && LanguageName == currentLanguage)
            {
                return;
            }
            currentLanguage = LanguageName;
            LocalizeAll();
        }

        /// <summary>
        /// The term's text in the current language. A language without a text for it (or not in
        /// the terms at all) gets the first language's text. Null for an unknown term.
        /// </summary>
        public static string GetTranslation(string Term)
        {
            InitializeIfNeeded();
            if (string.IsNullOrEmpty(Term))
            {
                return null;
            }
            return sources[0].GetTranslation(Term, currentLanguage);
        }

        /// <summary>
        /// Every enabled Localize takes its text again, then OnLocalizeEvent is raised.
        /// </summary>
        public static void LocalizeAll()
        {
            foreach (Localize localize in enabledLocalizes.ToArray())
            {
                if (localize == null)
                {
                    enabledLocalizes.Remove(localize);
                    continue;
                }
                localize.OnLocalize(true);
            }
            if (OnLocalizeEvent != null)
            {
                OnLocalizeEvent();
            }
        }

        internal static void Register(Localize localize)
        {
            if (!enabledLocalizes.Contains(localize))
            {
                enabledLocalizes.Add(localize);
            }
        }

        internal static void Unregister(Localize localize)
        {
            enabledLocalizes.Remove(localize);
        }
    }
}
