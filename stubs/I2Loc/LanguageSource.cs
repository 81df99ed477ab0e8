// The localisation replacement: a small working stand-in for the localisation package (namespace
// I2.Loc), which can't be had. Only the members the game calls.
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    /// <summary>
    /// The terms of one file under Resources, tab-separated: a header row "Key", then one column
    /// per language named "English [en]"; then a row per term. In a cell "\n" stands for a new
    /// line and "\t" for a tab. Blank rows and rows starting with '#' are skipped.
    /// </summary>
    public class LanguageSource
    {
        public readonly string resourceName;
        public readonly List<string> languageNames = new List<string>();
        public readonly List<string> languageCodes = new List<string>();
        readonly Dictionary<string, string[]> terms = new Dictionary<string, string[]>();

        public LanguageSource(string resourceName)
        {
            this.resourceName = resourceName;
            Load();
        }

        /// <summary>
        /// The term's text in the language, else in the first language; null if the term is not here.
        /// </summary>
        public string GetTranslation(string term, string language)
        {
            string[] texts;
            if (!terms.TryGetValue(term, out texts))
            {
                return null;
            }
            int index = languageNames.IndexOf(language);
            if (index >= 0 && !string.IsNullOrEmpty(texts[index]))
            {
                return texts[index];
            }
            return texts[0];
        }

        /// <summary>
        /// The package fetches the latest terms from a spreadsheet here; no sheet server can be had,
        /// so the terms file is read again. As a forced download would (the game always forces it),
        /// it reports on a later frame: every label takes its text again and OnLocalizeEvent is raised.
        /// </summary>
        public void Import_Google(bool ForceUpdate = false)
        {
            Load();
            GameObject reporter = new GameObject("Terms import");
            Object.DontDestroyOnLoad(reporter);
            reporter.AddComponent<ImportReporter>();
        }

        /// <summary>Reads the file.</summary>
        public void Load()
        {
            TextAsset asset = Resources.Load<TextAsset>(resourceName);
            if (asset == null)
            {
                Debug.LogError("No terms file '" + resourceName + "' in Resources.");
            }
            Parse(asset != null ? asset.text : string.Empty);
        }

        void Parse(string text)
        {
            languageNames.Clear();
            languageCodes.Clear();
            terms.Clear();
            bool header = true;
            foreach (string rawLine in text.Split('\n'))
            {
                string line = rawLine.TrimEnd('\r');
                if (line.Trim().Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                string[] cells = line.Split('\t');
                if (header)
                {
                    header = false;
                    for (int i = 1; i < cells.Length; i++)
                    {
                        string cell = cells[i].Trim();
                        int open = cell.IndexOf('[');
                        int close = cell.IndexOf(']');
                        bool hasCode = open >= 0 && close > open;
                        languageNames.Add(hasCode ? cell.Substring(0, open).Trim() : cell);
                        languageCodes.Add(hasCode ? cell.Substring(open + 1, close - open - 1).Trim() : string.Empty);
                    }
                    continue;
                }
                string[] texts = new string[languageNames.Count];
                for (int i = 0; i < texts.Length; i++)
                {
                    texts[i] = i + 1 < cells.Length ? Unescape(cells[i + 1]) : string.Empty;
                }
                terms[cells[0].Trim()] = texts;
            }
        }

        static string Unescape(string cell)
        {
            return cell.Replace("\\n", "\n").Replace("\\t", "\t");
        }

        /// <summary>
        /// Reports the import on the frame after it, then goes.
        /// </summary>
        internal class ImportReporter : MonoBehaviour
        {
            void Update()
            {
                Destroy(gameObject);
                LocalizationManager.LocalizeAll();
            }
        }
    }
}
