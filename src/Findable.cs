/*
 * Marks scene objects as hidden targets the player has to find. In Awake, each instance whose set
 * matches LevelManager.targetSet, and that is not a clone, adds itself to a shared static list;
 * OnDestroy removes it again. Found state lives in SaveGame, keyed by the instance, and its entry
 * is created on first access. The first quick tap marks the target found and notifies the
 * feedback, the targets panel and LevelManager. The static helpers count and look up targets over
 * that list.
 */
using UnityEngine;
using System.Collections.Generic;

public class Findable : TriggerBehaviour
{
	public enum Set { One, Two, Custom,  }
	public Set targetSet = Set.One;
	public MonoBehaviour[] componentsToRemoveInInterface;
	[System.NonSerialized] public Character		character;
	[System.NonSerialized] public TargetPreview	interfacePreview;
	[System.NonSerialized] public bool isCustom = false;
	private BoxCollider2D 	boxCollider;
	public Sound 			foundSound = new Sound("Hallo");
	public int 				listOrder = 9999;
	/// <summary>
	/// Holds only non-clone findables of the active set, so every count below covers just those.
	/// </summary>
	public static List<Findable> targets = new List<Findable>();

	public bool wasFound
	{
		get{
			// Creates the save entry before any read or write, so the flag is never read without
			// backing data.
			if(!SaveGame.HasFindableData(this)) SaveGame.AddFindableData(this);
			return SaveGame.GetFindableFound(this);
		}
		set{
			if(!SaveGame.HasFindableData(this)) SaveGame.AddFindableData(this);
			SaveGame.SetFindableFound(this, value);
		}
	}
	public Vector3 localCenter
	{
		get {
			if(boxCollider==null) boxCollider = GetComponent<BoxCollider2D>();
			// The Vector2 offset converts with z = 0.
			return boxCollider.offset;
		}
	}

	void Awake ( )
	{
		// Unity appends "(Clone)" to instantiated copies, so copies never count as extra targets.
		if(LevelManager.targetSet==targetSet && !name.Contains("(Clone)")){
			targets.Add(this);
			if(!SaveGame.HasFindableData(this)){
				SaveGame.AddFindableData(this);
				if(SaveGame.HasLevelSessionData(LevelManager.CurrentLevel())){
					// A saved level session that forces all targets found makes newly created
					// entries start as found.
					if(SaveGame.GetLevelForceAllFound(LevelManager.CurrentLevel())){
						wasFound = true;
					}
				}
			}
		}
		character = GetComponent<Character>();
		if(character!=null){
			character.isFindable = true;
		}
		boxCollider = GetComponent<BoxCollider2D>();
	}

	void Start ()
	{
	}

	public override bool TriggerQuickTap (  )
	{
		// This is checked before wasFound is set below, so the sound plays only on taps after the
		// first find.
		if(wasFound && !string.IsNullOrEmpty(foundSound.name)){
			SoundManager.PlaySound(foundSound, transform.position, true);
			MobileVibrate.Success();
		}
		// With the interface hidden, the tap is consumed without finding anything.
		if(Sett.ings.hideInterface){
			return true;
		}
		if(isCustom){
			CustomTargetInterface.instance.FindCustomTarget(this);
			return true;
		}
		if(wasFound){
			TargetsPanel.instance.FindTarget(this);
			return true;
		}
		// The target is marked found before LevelManager is notified, so FoundCount and AllFound
		// called from there already include it.
		wasFound = true;
		FoundFeedback.Show(this);
		TargetsPanel.instance.FindTarget(this);
		LevelManager.TargetFound(this);
		return true;
	}

	public override float GetCurrentValue (  )
	{
		if(wasFound){
			// This 1-or-0 value can feed an InteractionRequirement; the default range 0.7–1 passes
			// only once the target is found.
			currentValue = 1;
		}else{
			currentValue = 0;
		}
		return currentValue;
	}

	public static bool AllFound ( )
	{
		// Returns true for an empty list.
		foreach(Findable findable in targets){
			if(!findable.wasFound){
				return false;
			}
		}
		return true;
	}

	public static int FoundCount ()
	{
		int count = 0;
		foreach(Findable findable in targets){
			if(findable.wasFound){
				count+=1;
			}
		}
		return count;
	}
    /// <summary>
    /// Up to 4 targets need all of them; 5–7 need 4, 8–10 need 5, 11 needs 6, and 12 or more need
    /// the count minus 6 (e.g. 14 needs 8).
    /// </summary>
    public static int GetUnlockAmountForTargetCount(int targetCount)
    {
        if (targetCount <= 4)
        {
            return targetCount;
        }

        if (targetCount == 5)
        {
            return 4;
        }

        if (targetCount == 6)
        {
            return 4;
        }

        if (targetCount == 7)
        {
            return 4;
        }

        if (targetCount == 8)
        {
            return 5;
        }

        if (targetCount == 9)
        {
            return 5;
        }

        if (targetCount == 10)
        {
            return 5;
        }

        if (targetCount == 11)
        {
            return 6;
        }

        if (targetCount >= 12)
        {
            return targetCount - 6;
        }

        return targetCount - 6;
    }

    public static int TargetsLeftForUnlock ( )
	{
		int foundCount = FoundCount();
		int neededToBeFound = GetUnlockAmountForTargetCount(targets.Count);
		// A level override replaces the table value; the result goes negative once more than
		// needed are found, e.g. need 5, found 7 gives -2.
		if(LevelResources.instance && LevelResources.instance.overrideTargetsToBeFound){
			neededToBeFound = LevelResources.instance.targetsToBeFound;
		}
		return neededToBeFound - foundCount;
	}
	public static int TargetsLeft ( )
	{
		return targets.Count-FoundCount();
	}

	public static bool LevelHasTargets ( )
	{
		return targets.Count>0;
	}
	public static bool HasFindableById (string name)
	{
		foreach(Findable findable in targets){
			// The match ignores case through ToLower on both sides, and the first match in list
			// order wins.
			if(findable.name.ToLower()==name.ToLower()){
				return true;
			}
		}
		return false;
	}
	public static Findable GetFindableById (string name)
	{
		foreach(Findable findable in targets){
			if(findable.name.ToLower()==name.ToLower()){
				return findable;
			}
		}
		// Callers get null here and must check for it.
		Debug.LogError("Findable with name '"+name+"' doesn't exist!");
		return null;
	}

	public string GetLocalisationKey ( string property )
	{
		// E.g. level "Park", name "Cat", property "Title" gives "Targets/park-cat-title".
		return "Targets/"+LevelManager.CurrentLevel().ToLower()+"-"+name.ToLower()+"-"+property.ToLower();
	}

	void OnDestroy ( )
	{
		// Keeps the static list from holding destroyed objects after they leave the scene.
		if(targets!=null && targets.Contains(this)){
			targets.Remove(this);
		}
	}
}
