/*
 * Polls the hero's local x twice a second. It plays the house "open" animation when x is strictly
 * between LeftBorder and RightBorder, and "close" when x is outside. _opened records the requested
 * state. _transition blocks a new request until the running animation's callback clears it, so a
 * border crossed mid-animation is handled on a later poll.
 */
using System.Collections;
using UnityEngine;

public class DoorController : MonoBehaviour {

    public MultiObjectAnimation House;
    public CS_loc4_HouseEnter HouseEnter;
    public CS_loc4_HouseExit HouseExit;
    public float LeftBorder = 29.5f;
    public float RightBorder = 34f;

    bool _opened = false;
    bool _transition = false;

    public void EnterOrExit()
    {
        if (!SceneEventsManager.Instance.GetState("inside"))
        {
            return;
        }
    }

    void OnEnable()
    {
        StartCoroutine(DoorUpdate());
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// Started from OnEnable, so each enable starts another polling loop.
    /// </summary>
    IEnumerator DoorUpdate()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            var pos = Pip.Instance.transform.localPosition.x;
            if (pos > LeftBorder && pos < RightBorder)
            {
                if (!_opened && _transition == false)
                {
                    _opened = true;
                    _transition = true;
                    House.Play("open", () =>
                    {
                        _transition = false;
                    });
                }
            }
            else
            {
                if (_opened && _transition == false)
                {
                    _opened = false;
                    _transition = true;
                    House.Play("close", () =>
                    {
                        _transition = false;
                    });
                }
            }
        }
    }
}
