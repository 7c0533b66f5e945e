using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A location's SoundBank as its scene file holds it: blank clips named as the location's scripts
/// play them (location1's entry: the chorus loop and the music; location4's bubbleman: his footsteps loop). LocationScenes.Build calls it.
/// </summary>
public static class LocationSounds
{
    private static readonly Dictionary<string, string[]> Clips = new Dictionary<string, string[]>
    {
        { "location1", new[] { "brightonchorus3", "1_loc" } },
        { "location4", new[] { "l04_sc07_bubbleman_footsteps" } }
    };

    public static SoundBank Add(string name)
    {
        SoundBank bank = new GameObject("SoundBank").AddComponent<SoundBank>();
        string[] clips;
        if (Clips.TryGetValue(name, out clips))
        {
            foreach (string clip in clips)
            {
                bank.LocationSounds.Add(AudioClip.Create(clip, 44100, 1, 44100, false));
            }
        }
        return bank;
    }
}
