/*
 * Forwards Play and Stop to every MultiObjectAnimation in list order; Play passes only the name,
 * so no callbacks are attached and the returned instructions are discarded.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiObjectGroup : MonoBehaviour
{
    public List<MultiObjectAnimation> MultiObjects = new List<MultiObjectAnimation>();

    public void Play(string animName)
    {
        for (int i = 0; i < MultiObjects.Count; i++)
        {
            MultiObjects[i].Play(animName);
        }
    }

    public void Stop()
    {
        for (int i = 0; i < MultiObjects.Count; i++)
        {
            MultiObjects[i].Stop();
        }
    }
}
