using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives the scene's characters a random mix of parts: on Start every part sprite (head, body, arms,
/// legs) is shuffled among the same parts of the characters found.
/// </summary>
public class CharacterRandomizer : MonoBehaviour
{
    /// <summary>
    /// The last randomizer to take the slot in Awake.
    /// </summary>
    public static CharacterRandomizer instance;

    protected Character[] characters;

    void Awake()
    {
        SetSingleton();
    }

    void Start()
    {
        FindCharacters();
        ValidateCharacters();

        // A failed check disables the component; nothing is shuffled then.
        if (enabled)
        {
            RandomizeCharacters();
        }
    }

    protected virtual void SetSingleton()
    {
        instance = this;
    }

    protected virtual void FindCharacters()
    {
        characters = FindObjectsOfType<Character>();
    }

    protected virtual void ValidateCharacters()
    {
        if (characters == null || characters.Length < 2)
        {
            Debug.Log("This Randomizer has fewer than two characters! Not executing.", gameObject);
            enabled = false;
        }
    }

    void RandomizeCharacters()
    {
        // Parts are listed per kind, so each part only trades with the same part of another.
        List<SpriteRenderer>[] partsByKind = new List<SpriteRenderer>[6];
        for (int k = 0; k < partsByKind.Length; k++)
        {
            partsByKind[k] = new List<SpriteRenderer>();
        }
        foreach (Character character in characters)
        {
            SpriteRenderer[] parts = character.parts;
            for (int k = 0; k < parts.Length; k++)
            {
                if (parts[k] != null)
                {
                    partsByKind[k].Add(parts[k]);
                }
            }
        }

        foreach (List<SpriteRenderer> parts in partsByKind)
        {
            // Fisher-Yates over the sprites: every order is equally likely.
            for (int i = parts.Count - 1; i > 0; i--)
            {
                int j = Random.Range(0, i + 1);
                Sprite sprite = parts[i].sprite;
                parts[i].sprite = parts[j].sprite;
                parts[j].sprite = sprite;
            }
        }
    }
}
