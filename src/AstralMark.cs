/*
 * Inspector-set data only: a mark type and a flag for disabling on start.
 */
using UnityEngine;

public class AstralMark : MonoBehaviour
{
    public MarkTypes MarkType;
    public bool DisableOnStart;

    public enum MarkTypes
    {
        Transparent,
        Opaque,
        GreenSharp
         
    }
}
