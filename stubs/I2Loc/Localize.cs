// The localisation replacement: a small working stand-in for the localisation package (namespace
// I2.Loc), which can't be had. Only the members the game calls.
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    /// <summary>
    /// Puts the current language's text of its term into the Text on its object: when the term is
    /// set, when the language changes, and when enabled after a change it missed.
    /// </summary>
    public class Localize : MonoBehaviour
    {
        public string mTerm = string.Empty;

        // What the Text shows now, so enabling again does not undo changes made to it since.
        string localizedTerm;
        string localizedLanguage;

        public void SetTerm(string primary)
        {
            mTerm = primary;
            OnLocalize(true);
        }

        void OnEnable()
        {
            LocalizationManager.Register(this);
            OnLocalize(false);
        }

        void OnDisable()
        {
            LocalizationManager.Unregister(this);
        }

        /// <summary>
        /// Writes the term's text; unless forced, only when the term or language differs from the
        /// last written. An unknown term shows its own name, with a warning.
        /// </summary>
        public void OnLocalize(bool Force = false)
        {
            if (string.IsNullOrEmpty(mTerm))
            {
                return;
            }
            string language = LocalizationManager.CurrentLanguage;
            if (!Force && mTerm == localizedTerm && language == localizedLanguage)
            {
                return;
            }
            Text text = GetComponent<Text>();
            if (text == null)
            {
                Debug.LogWarning("Localize has no Text to put '" + mTerm + "' in.", this);
                return;
            }
            string translation = LocalizationManager.GetTranslation(mTerm);
            if (translation == null)
            {
                Debug.LogWarning("Missing term '" + mTerm + "'.", this);
                translation = mTerm;
            }
            text.text = translation;
            localizedTerm = mTerm;
            localizedLanguage = language;
        }
    }
}
