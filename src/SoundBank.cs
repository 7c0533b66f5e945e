/*
 * Holds editor-assigned common and location-specific audio clip lists.
 */
using System.Collections.Generic;
using UnityEngine;
public class SoundBank : MonoBehaviour
{
	public List<AudioClip> CommonSounds = new List<AudioClip>();
	public List<AudioClip> LocationSounds = new List<AudioClip>();
}
