using UnityEngine;

/// <summary>
/// The singleton of a custom-targets level. It marks the level's Custom findables as custom, and
/// keeps their properties (the description among them) and found state in PlayerPrefs, per level
/// and findable.
/// </summary>
public class CustomTargetInterface : MonoBehaviour
{
	public static CustomTargetInterface instance;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		// Every findable has run Awake by now, so the target list is complete.
		foreach (Findable findable in Findable.targets)
		{
			if (findable.targetSet == Findable.Set.Custom)
			{
				findable.isCustom = true;
			}
		}
	}

	/// <summary>
	/// A first tap marks the target found and shows the found feedback; every tap scrolls the list to it.
	/// </summary>
	public void FindCustomTarget(Findable findable)
	{
		if (!GetFindableFound(findable))
		{
			PlayerPrefs.SetString(Key(findable, "found"), "1");
			FoundFeedback.Show(findable);
		}
		if (TargetsPanel.instance)
		{
			TargetsPanel.instance.FindTarget(findable);
		}
	}

	public bool GetFindableFound(Findable findable)
	{
		return GetFindableProperty(findable, "found") == "1";
	}

	public string GetFindableProperty(Findable findable, string property)
	{
		return PlayerPrefs.GetString(Key(findable, property), string.Empty);
	}

	static string Key(Findable findable, string property)
	{
		return "CustomTargets/" + LevelManager.CurrentLevel() + "/" + findable.name + "/" + property.ToLower();
	}
}
