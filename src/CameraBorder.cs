/*
 * Tags an object as one camera border side, with a color that defaults to green.
 */
using UnityEngine;

public class CameraBorder : MonoBehaviour
{
    public BorderTypes BorderType;
    public Color BorderColor = Color.green;

    public enum BorderTypes
    {
        Top, Bottom, Left, Right
    }
}
