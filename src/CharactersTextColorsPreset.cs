/*
 * Holds a serialized list that pairs character names with the text colors used for their lines.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu]
public class CharactersTextColorsPreset : MonoBehaviour
{
    [Serializable]
    public class CharacterColor
    {
        public string CharacterName;
        public Color32 TextColor;
    }

    public List<CharacterColor> CharactersColors;
}
