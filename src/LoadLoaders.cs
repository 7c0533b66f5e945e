/*
 * On start, instantiates one copy of each named AtlasLoader from the AtlasLoaders/Mobile/
 * resources folder, in array order.
 */
using UnityEngine;

public class LoadLoaders : MonoBehaviour
{
    public string[] LoadersNames;

    private void Start()
    {
        string ar = null;

        ar = "AtlasLoaders/Mobile/";

        for (int i = 0; i < LoadersNames.Length; i++)
        {
            Instantiate(Resources.Load<AtlasLoader>(ar + LoadersNames[i]));
        }
    }
}
