/*
 * Two coroutines quit the application and destroy the Pip instance's game object. CheckEvents does
 * so when HasEvent(14) returns a negative index. CheckDevice does so when event 15 exists but its
 * StrData differs from this device's unique identifier.
 */
using System.Collections;
using System.Collections.Generic;
using KarmaFramework;
using UnityEngine;


public class CheckPurchase : MonoBehaviour
{
    private Purchaser _purchaser;
    IEnumerator Start()
    {
        yield break;
    }

    private IEnumerator CheckEvents()
    {
        if (WorldEvents.Instance.HasEvent(14) < 0)
        {
            Application.Quit();
            Destroy(Pip.Instance.gameObject);
        }
        yield break;
    }

    private IEnumerator CheckDevice()
    {
        if (WorldEvents.Instance.HasEvent(15) >= 0)
        {
            if (WorldEvents.Instance.GetEvent(15).StrData != SystemInfo.deviceUniqueIdentifier)
            {
                Destroy(Pip.Instance.gameObject);
                Application.Quit();
            }
        }
        yield break;
    }
}
