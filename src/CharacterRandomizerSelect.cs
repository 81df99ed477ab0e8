/*
 * Variant of CharacterRandomizer that uses a hand-picked array of characters instead of finding
 * them itself. It switches itself off if any entry is empty.
 */
using UnityEngine;

public class CharacterRandomizerSelect : CharacterRandomizer
{
    public Character[] selectedCharacters;

    protected override void SetSingleton()
    {
        
    }

    protected override void FindCharacters()
    {
        characters = selectedCharacters;
    }

    protected override void ValidateCharacters()
    {
        foreach (var character in characters)
        {
            // Logs once per null entry and disables the component, but the loop keeps going.
            if(character == null)
            {
                Debug.Log("This Randomizer has empty characters! Not executing.", gameObject);
                enabled = false;
            }
        }
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        if (selectedCharacters.Length == 0)
        {
            return;
        }
        foreach (Character character in selectedCharacters)
        {
            if (character != null)
            {
                // Selecting the object in the editor marks each chosen character with a small
                // yellow sphere.
                Gizmos.DrawWireSphere(character.transform.position, 0.1f);
            }
        }
    }
}
