/*
 * Checks whether two rotating disks line up in one of six fixed angle pairs and lights the
 * matching sector and lamp glow. Check reads both disks' z angles and tests them against each pair
 * within Precision. A match sets State to 1–6. If the lamp sprite for that pair is active, the
 * sector is shown at once and the glow a second later. The glow is shown only if State still holds
 * that value then, so a later Check or a Disconnect (which resets State to 0) cancels a pending
 * glow. SetDisksState moves the disks and shows a sector directly, without touching State. Check
 * reports completion through onComplete after half a second.
 */
using UnityEngine;
using System.Collections;

public class DisksCtrl : MonoBehaviour,IDisks {
    public Transform BigDiskHandler;
    public Transform SmallDiskHandler;
    /// <summary>
    /// Tolerance passed to Helpers.isNearAngle when comparing each disk's z angle (degrees, as
    /// eulerAngles reports) with a target.
    /// </summary>
    public float Precision = 7.5f;

    public MultiObjectAnimation Sectors;
    public MultiObjectAnimation Lamps;
    public MultiObjectAnimation LampsAstral;

    /// <summary>
    /// 0 means no pair matched; 1–6 name the matched pair. Only Check and Disconnect write it, so
    /// SetDisksState leaves it unchanged.
    /// </summary>
    int _state;

    public int State {
        get {
            return _state;
        }
    }

    /// <summary>
    /// Polls every 0.2 s until Globals reports everything loaded, then waits another 0.2 s; it
    /// starts nothing else.
    /// </summary>
    IEnumerator Start() {
        while (!Globals.Instance.AllLoaded) {
            yield return new WaitForSeconds(0.2f);
        }
        yield return new WaitForSeconds(0.2f);
    }

    /// <summary>
    /// Uses activeSelf, so the answer ignores whether the lamp's parents are active.
    /// </summary>
    public bool HasLamp(string lampName) {
        return Lamps.GetSprite(lampName).gameObject.activeSelf;        
    }

    /// <summary>
    /// Forces the disk rotations and visible sector for a state without running Check or changing
    /// State; values outside 1–7 do nothing. Each case clears Sectors before activating one so only
    /// a single sector shows.
    /// </summary>
    public void SetDisksState(int state) {
        Debug.Log("LOCAL= Set disks state::" + state);
        switch (state) {
            case 1:
            BigDiskHandler.localRotation = Quaternion.Euler(0, 0, 300);
            SmallDiskHandler.localRotation = Quaternion.Euler(0, 0, 60);
                Sectors.DisableObjects();
                Sectors.ActivateObject("sector_blitz",true);
            break;
            case 2:
                    BigDiskHandler.localRotation = Quaternion.Euler(0, 0, 60);
                    SmallDiskHandler.localRotation = Quaternion.Euler(0, 0, 120);
                    Sectors.DisableObjects();
            Sectors.ActivateObject("sector_tech", true);
            break;
            case 3:
                    BigDiskHandler.localRotation = Quaternion.Euler(0, 0, 60);
                    SmallDiskHandler.localRotation = Quaternion.Euler(0, 0, 180);
                    Sectors.DisableObjects();
            Sectors.ActivateObject("sector_party", true);
            break;
            case 4:
                    BigDiskHandler.localRotation = Quaternion.Euler(0, 0, 180);
                    SmallDiskHandler.localRotation = Quaternion.Euler(0, 0, 60);
                    Sectors.DisableObjects();
            Sectors.ActivateObject("sector_fish", true);
            break;
            case 5:
                    BigDiskHandler.localRotation = Quaternion.Euler(0, 0, 0);
                    SmallDiskHandler.localRotation = Quaternion.Euler(0, 0, 120);
                    Sectors.DisableObjects();
            Sectors.ActivateObject("sector_snow", true);
            break;
            case 6:
                    BigDiskHandler.localRotation = Quaternion.Euler(0, 0, 120);
                    SmallDiskHandler.localRotation = Quaternion.Euler(0, 0, 180);
                    Sectors.DisableObjects();
            Sectors.ActivateObject("sector_tree", true);
            break;
            case 7:
                    // State 7 sets both disks to 60° and turns off every glow, leaving no sector
                    // shown.
                    BigDiskHandler.localRotation = Quaternion.Euler(0, 0, 60);
                    SmallDiskHandler.localRotation = Quaternion.Euler(0, 0, 60);
                    Sectors.DisableObjects();
                    Lamps.ActivateSprite("glow_fun1",false);
                    Lamps.ActivateSprite("glow_snow", false);
                    Lamps.ActivateSprite("glow_tree", false);
                    Lamps.ActivateSprite("glow_tech", false);
                    Lamps.ActivateSprite("glow_party", false);
                    Lamps.ActivateSprite("glow_fish", false);
                break;
        }
    }

    /// <summary>
    /// Hides all sectors and glows and resets State to 0, which also stops any glow callback still
    /// waiting in Check.
    /// </summary>
    public void Disconnect() {
        Debug.Log("disconnect");
        Helpers.SetActiveObjects(Sectors.Objects, false);
        _state = 0;
        Lamps.ActivateSprite("glow_fun1", false);
        Lamps.ActivateSprite("glow_tech", false);
        Lamps.ActivateSprite("glow_party", false);
        Lamps.ActivateSprite("glow_fish", false);
        Lamps.ActivateSprite("glow_snow", false);
        Lamps.ActivateSprite("glow_tree", false);
    }

    public void Check(System.Action onComplete) {
        // Unity's eulerAngles gives z in the 0–360 range, which is why the targets are written as
        // 300 and 0 rather than negative angles.
        float big = BigDiskHandler.localRotation.eulerAngles.z;
        float small = SmallDiskHandler.localRotation.eulerAngles.z;
        // Sectors are cleared and State reset first, so a position that matches no pair ends with
        // State 0 and nothing shown.
        Sectors.Disable(true,true,true);
        _state = 0;
        // With Precision 7.5, a big disk at 296° and a small one at 64° are within 4° of 300 and
        // 60 and give State 1. The six target pairs are all distinct, so while Precision stays
        // small at most one block matches; if several matched, the last one would set State.
        if (Helpers.isNearAngle(big, 300, Precision) && Helpers.isNearAngle(small, 60, Precision)) {
            _state = 1;
            // State is set even when the lamp is off; only the sector and glow depend on the lamp
            // sprite being active.
            if (Lamps.GetSprite("fun1").gameObject.activeSelf) {
                Sectors.ActivateObject("sector_blitz", true);
            // The glow waits one second and is shown only if State is still 1, so a newer Check or
            // a Disconnect in between suppresses it.
            Delay.Instance.InvokeWithDelay(() => {
                    if (_state == 1) {
                        Lamps.ActivateSprite("glow_fun1", true);
                    }
                }, 1f);
            }
        } 
        if (Helpers.isNearAngle(big, 60, Precision) && Helpers.isNearAngle(small, 120, Precision)) {
            _state = 2;
            if (Lamps.GetSprite("tech").gameObject.activeSelf) {
                Sectors.ActivateObject("sector_tech", true);
            Delay.Instance.InvokeWithDelay(() => { 
                    if (_state == 2) {
                        Lamps.ActivateSprite("glow_tech", true);
                    }
                }, 1f);
            }
        }
        if (Helpers.isNearAngle(big, 60, Precision) && Helpers.isNearAngle(small, 180, Precision)) {
            _state = 3;
            if (Lamps.GetSprite("disco").gameObject.activeSelf) {
                Sectors.ActivateObject("sector_party", true);
             Delay.Instance.InvokeWithDelay(() => { 
                    if (_state == 3) {
                        Lamps.ActivateSprite("glow_party", true);
                    }
                }, 1f);
            }
        }
        if (Helpers.isNearAngle(big, 180, Precision) && Helpers.isNearAngle(small, 60, Precision)) {
            _state = 4;
            if (Lamps.GetSprite("fish").gameObject.activeSelf) {
                Sectors.ActivateObject("sector_fish", true);
             Delay.Instance.InvokeWithDelay(() => {
                    if (_state == 4) {
                        Lamps.ActivateSprite("glow_fish", true);
                    }
                }, 1f);
            }
        } 
        if (Helpers.isNearAngle(big, 0, Precision) && Helpers.isNearAngle(small, 120, Precision)) {
            _state = 5;
            if (Lamps.GetSprite("snow").gameObject.activeSelf) {
                Sectors.ActivateObject("sector_snow", true);
             Delay.Instance.InvokeWithDelay(() => {
                    if (_state == 5) {
                        Lamps.ActivateSprite("glow_snow", true);
                    }
                }, 1f);
            }
        }
        if (Helpers.isNearAngle(big, 120, Precision) && Helpers.isNearAngle(small, 180, Precision)) {
            _state = 6;
            if (Lamps.GetSprite("tree").gameObject.activeSelf) {
                Sectors.ActivateObject("sector_tree", true);
             Delay.Instance.InvokeWithDelay(() => {
                    if (_state == 6) {
                        Lamps.ActivateSprite("glow_tree", true);
                    }
                }, 1f);
            }
        }
        // onComplete runs after 0.5 s whether or not any pair matched, so it fires before any of
        // the 1 s glow callbacks.
        Delay.Instance.InvokeWithDelay(() => {
            Helpers.InvokeIfNotNull(onComplete);
        }, 0.5f);
    }
}
