/*
 * Routes pointer input to TriggerBehaviours through a static instance. On the first press it
 * raycasts from the pointer, calls TriggerDown on every enabled trigger whose requirements pass,
 * and remembers them. On release it calls TriggerUp, plus TriggerQuickTap for a quick tap, on
 * those triggers. A quick tap that no trigger reported handling plays the tap sound and spawns tap
 * smoke.
 */
using UnityEngine;
using System.Collections.Generic;

public class InteractionManager : MonoBehaviour
{
	public static InteractionManager 	instance;
	public GameObject 					tapSmoke;
	
	private int 						hitCount;
	/// <summary>
	/// Reset on each press and set when any trigger method returns true, so the fallback tap effect
	/// only plays for unhandled taps.
	/// </summary>
	private bool 						triggeredSomething = true;
	public Sound 						tapSound = new Sound("Tap", true);
	
	/// <summary>
	/// GetRayIntersectionNonAlloc fills at most this many hits, so only six colliders under the
	/// pointer are considered per press.
	/// </summary>
	private RaycastHit2D[] 				hits = new RaycastHit2D[6];
	private bool 						canInteract = true;

    private List<TriggerBehaviour>  	triggersOnDown = new List<TriggerBehaviour>();

	void Awake ( )
	{
		instance = this;

		for(int i = 0; i<hits.Length; i++){
			hits[i] = new RaycastHit2D();
		}
	}
	
	void Start ()
	{
    }

	public void SetInteractable(bool canInteract)
	{
		this.canInteract = canInteract;
	}

	void Update ()
	{
		// Pending triggers are released here, so objects pressed before the pointer went over UI
		// or interaction was turned off still get TriggerUp.
		if(!Inp.ut.any || Inp.ut.isOverUI || !canInteract){
			CheckTriggerUp();
			return;
		}
		if(Inp.ut.firstDown){
			triggeredSomething = false;
			triggersOnDown.Clear();
			CheckTriggerDown();
		}
		if(Inp.ut.firstUp){
			CheckTriggerUp();
			// Analytics and vibration run on every quick tap, whether or not a trigger handled it.
			if(Inp.ut.firstQuickTap){
				Vector3 pos = (Inp.ut.To2DWorld(Inp.ut.firstPosition));
				HiddenFolksAnalytics.SendTap(pos);
				
                MobileVibrate.Tap();

				if(!triggeredSomething){
					SoundManager.PlaySound(tapSound, pos, true);
					GameObject smoke = Instantiate(tapSmoke, pos, Quaternion.identity);
                    // Half the spawned smoke is mirrored horizontally.
                    if (Random.value>0.5f)
                    {
                        smoke.transform.localScale = new Vector3(-1, 1, 1);
                    }
                }
			}
		}
	}

	void CheckTriggerDown()
	{
		hitCount = Physics2D.GetRayIntersectionNonAlloc(Camera.main.ScreenPointToRay(Inp.ut.firstPosition), hits, 100f);
		if(hitCount>0){
			for(int i = 0; i<hitCount; i++){
				TriggerBehaviour[] trigs = hits[i].transform.GetComponents<TriggerBehaviour>();
				foreach(TriggerBehaviour trig in trigs){
					if(trig.enabled && trig.RequirementsMet()){
						if(trig.TriggerDown()){
							triggeredSomething = true;
						}
						triggersOnDown.Add(trig);
					}
				}
			}
		}
	}

	void CheckTriggerUp ( )
	{
		if(triggersOnDown.Count>0){
			// Walks backwards so that RemoveAt(i) does not skip entries. Disabled triggers stay in
			// the list until the next press clears it.
			for(int i = triggersOnDown.Count-1; i>=0; i--){
				if(triggersOnDown[i].enabled && triggersOnDown.Contains(triggersOnDown[i])){
					if(triggersOnDown[i].TriggerUp()){
						triggeredSomething = true;
					}
					if(Inp.ut.firstQuickTap){
						if(triggersOnDown[i].TriggerQuickTap()){
							triggeredSomething = true;
						}
					}
					triggersOnDown.RemoveAt(i);
				}
			}
		}
	}

}
