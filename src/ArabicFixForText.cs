/*
 * On Awake, fills the assigned Text with rawText after running it through I2 Localization's
 * right-to-left fixer.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArabicFixForText : MonoBehaviour
{
	public string rawText;
	public Text text;

	void Awake()
	{
		text.text = I2.Loc.RTLFixer.Fix(rawText);
	}
}
