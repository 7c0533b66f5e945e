using UnityEngine;

/// <summary>
/// Holds texture references in a prefab, so SingleMovie can load them through Resources.
/// </summary>
public class TexRefsHolder : MonoBehaviour
{
    public Texture2D[] Textures;
}
