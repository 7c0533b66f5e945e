/*
 * Two inspector-set string arrays of bundle tags; there is no behavior here.
 */
using UnityEngine;


public class LoadOnDemand : MonoBehaviour
{
    public string[] BundlesTagsOnDemand;
    public string[] BundlesLoadCommon;
    
}
