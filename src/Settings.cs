/*
 * Asset holding the demo flag, store type and purchase flag.
 */
using UnityEngine;

public class Settings : ScriptableObject
{
    public bool PublicDemo = false;
    public Depo.StoreTypes CurrentStoreType;
    public bool Purchased = false;
}
