/*
 * Holds one sound's name, delay, volume and playback area for inspector use.
 */
using UnityEngine;

[System.Serializable]
public class SfxData
{
    public string SoundName;
    public float Delay;
    public float Volume;
    public CircleArea SfxArea;
}
