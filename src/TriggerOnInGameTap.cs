/*
 * Invokes onTap on a frame where Inp.ut reports firstDown and isOverUI is false. On tvOS it does
 * nothing unless disableOnTvOS is cleared.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class TriggerOnInGameTap : MonoBehaviour {

   public UnityEvent onTap;

   public bool disableOnTvOS = true;

   void Update () {

      if (disableOnTvOS && Application.platform == RuntimePlatform.tvOS) {
         return;
      }

      if (Inp.ut.firstDown && !Inp.ut.isOverUI) {
         Trigger();
      }

   }
   void Trigger () {
      onTap.Invoke();
   }

}
