using UnityEngine;

/// <summary>
/// What the scene builders share.
/// </summary>
public static class SceneData
{
    /// <summary>
    /// A new object under the parent, as a scene file nests its objects.
    /// </summary>
    public static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go;
    }
}
