// Stand-in for 2D Toolkit's sprite collection data (tk2dSpriteCollectionData) and its sprite
// definitions (tk2dSpriteDefinition). The host or a test builds them in code; art is not loaded.
using System;
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
    public Material[] materials = new Material[0];
    public string spriteCollectionName;
    public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

    /// <summary>Index of the first definition with that name, or -1.</summary>
    internal int GetSpriteIdByName(string spriteName)
    {
        for (int i = 0; i < spriteDefinitions.Length; i++)
        {
            if (spriteDefinitions[i] != null && spriteDefinitions[i].name == spriteName)
            {
                return i;
            }
        }
        return -1;
    }
}

[Serializable]
public class tk2dSpriteDefinition
{
    public string name;
    public string sourceTextureGUID;

    /// <summary>A definition is valid when it has a name; unused slots in a collection have none.</summary>
    public bool Valid
    {
        get
        {
            return !string.IsNullOrEmpty(name);
        }
    }
}
