/*
 * Asset type that holds a serialized list of sound name strings.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundsList : ScriptableObject {
    public List<string> Sounds = new List<string>();
}
