/*
 * Keeps a registry of tagged hints: each HelpItem links a tag to a scene object with an
 * IHelpObject, and the manager decides when that object may appear. WaitForHelp makes a tag
 * current and starts a timer. When the timer ends, the item is either shown directly (AutoShow) or
 * announced through Pip's idea bubble by EnableHelp, which sets HasHelp. ShowHelp() later shows
 * the current tag, falling back to "na" when the pending one may not be used. The paths check the
 * global game mode and each help object's cutscene permissions against a dictionary built once in
 * Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class HelpManager : MonoBehaviour
{
    /// <summary>
    /// Singleton reference, set in Awake and cleared in OnDestroy.
    /// </summary>
    public static HelpManager Instance = null;
    public bool HelpEnabled = true;

    /// <summary>
    /// AlreadyShown is set once ShowHelp reaches the item, Disabled blocks showing, EnableTime is
    /// the timer length in seconds, and Waiting stays true while the timer is pending.
    /// </summary>
    [Serializable]
    public class HelpItem
    {
        public string Tag;
        public bool AlreadyShown;
        public bool Disabled;
        public float EnableTime;
        public GameObject HelpObjectRef;
        public bool AutoShow;
        public bool Waiting;
        public bool CanShowIfWaiting;
    }


    /// <summary>
    /// Signals that an announced hint can be shown. It is cleared by ShowHelp(), by WaitForHelp,
    /// and by hiding the current tag.
    /// </summary>
    public bool HasHelp;
    public List<HelpItem> HelpItems = new List<HelpItem>();
    public string CurrentTag;
    public Transform Pivot;
    private Dictionary<string, HelpItem> _helpItems;
    private Vector3 _ideaBubblePipPos;


    private void Awake()
    {
        Instance = this;
        // Dictionary.Add throws on a duplicate or null key, so every Tag in HelpItems must be
        // unique and non-null.
        _helpItems = new Dictionary<string, HelpItem>(HelpItems.Count);
        for (int i = 0; i < HelpItems.Count; i++)
        {
            _helpItems.Add(HelpItems[i].Tag, HelpItems[i]);
        }
    }

    private IEnumerator Start()
    {
        // Pip's idea bubble offset is read only after Globals finishes loading. ShowPipIdea
        // restores this offset because ShowIdea moves the bubble in world space.
        yield return Globals.Instance.WaitForLoad();
        _ideaBubblePipPos = Pip.Instance.IdeaBubble.transform.localPosition;
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    public void ShowHelp(string tag)
    {
        Debug.Log("ENGINE= Try show help::" + tag);
        if (AstralController.Instance != null && AstralController.Instance.EnableAstral == true)
        {
            Debug.Log("ENGINE= Cant`t show help if astral enabled");
            return;
        }

        HelpItem item = null;
        // The idea bubble is closed before the lookup, so even an unknown tag dismisses it.
        Pip.Instance.IdeaBubble.Disable(); ;
        _helpItems.TryGetValue(tag, out item);

        if (item != null)
        {
            // AlreadyShown is set before the disabled and mode checks, so a blocked item still
            // counts as shown.
            item.AlreadyShown = true;
            if (item.Disabled == true)
            {
                Debug.LogError("ENGINE= Show disbled help item::" + tag);
                // A disabled item is replaced by the "na" item.
                ShowHelp("na");
                return;
            }

            // HelpObjectRef must carry a component implementing IHelpObject.
            var help = item.HelpObjectRef.GetComponent(typeof(IHelpObject)) as IHelpObject;

            if (help.CanShowInCutscene == false && Globals.Instance.GameMode == Globals.GameModes.Cutscene)
            {
                Debug.Log("ENGINE= Can`t show help in cutscene mode::" + tag);
                return;
            }

            if (help.CanShowInActCutscene == false && Globals.Instance.GameMode == Globals.GameModes.ActionScene)
            {
                Debug.Log("ENGINE= Can`t show help in active cutscene mode::" + tag);
                return;
            }

            // Shows at Pivot's current position with an empty callback.
            help.Show(() => { }, Pivot.position);

        }
        else
        {
            Debug.LogError("ENGINE= Help item not finded::" + tag);
        }
    }

    /// <summary>
    /// Shows whatever tag is current. If CurrentTag is "door", still waiting, with CanShowIfWaiting
    /// false, CurrentTag is overwritten with "na" and the "na" item is shown. A null or empty tag
    /// also becomes "na".
    /// </summary>
    public void ShowHelp()
    {
        HelpItem item = null;
        _helpItems.TryGetValue(CurrentTag, out item);
        if (item != null && item.Waiting == true)
        {
            if (item.CanShowIfWaiting == false)
            {
                CurrentTag = "na";
                Debug.Log("ENGINE= Can`t show help item::" + item.Tag + ", if waiting");
            }
        }

        if (string.IsNullOrEmpty(CurrentTag) == true)
        {
            CurrentTag = "na";
        }
        HasHelp = false;

        ShowHelp(CurrentTag);
    }


    /// <summary>
    /// With disable left at true the hidden item stays blocked. force allows hiding an item that is
    /// already disabled, for example with disable false to re-enable it.
    /// </summary>
    public void HideHelp(string tag, bool disable = true, bool force = false)
    {
        HelpItem item = null;
        _helpItems.TryGetValue(tag, out item);

        if (item != null)
        {
            if (item.Disabled == true && force == false)
            {
                Debug.LogWarning("ENGINE= Help item already disabled::" + tag);
                return;
            }
            var help = item.HelpObjectRef.GetComponent(typeof(IHelpObject)) as IHelpObject;
            help.Hide();
            item.Disabled = disable;
            // HasHelp is cleared only when the hidden tag is the current one.
            if (CurrentTag == tag)
            {
                HasHelp = false;
            }
        }
        else
        {
            Debug.LogError("ENGINE= Help item not finded::" + tag);
        }
    }

    public void DisableHelp(string tag)
    {
        Debug.Log("ENGINE= Disable help::" + tag);
        HideHelp(tag, true);
    }

    /// <summary>
    /// Returns early for an item that is already waiting or disabled; otherwise it makes the tag
    /// current, marks it waiting and starts Timer. An AlreadyShown item only logs an error and is
    /// still queued.
    /// </summary>
    public void WaitForHelp(string tag)
    {
        HelpItem item = null;
        _helpItems.TryGetValue(tag, out item);

        if (item != null)
        {
            if (item.AlreadyShown == true)
            {
                Debug.LogError("ENGINE= Activate already shown help::" + tag);
            }

            if (item.Waiting == true || item.Disabled == true)
            {
                Debug.Log("ENGINE= Already waiting or disabled for help::" + tag);
                return;
            }

            item.Disabled = false;
            HasHelp = false;
            CurrentTag = tag;
            item.Waiting = true;
            StartCoroutine(Timer(item));
        }
        else
        {
            Debug.LogError("ENGINE= Help item not finded::" + tag);
        }
    }

    /// <summary>
    /// Clears Disabled, makes the tag current and sets HasHelp at once. It then plays the idea on
    /// Pip when Pip is active, or at Pivot otherwise.
    /// </summary>
    public void EnableHelp(string tag)
    {
        HelpItem item = null;
        _helpItems.TryGetValue(tag, out item);

        if (item != null)
        {
            item.Disabled = false;
            HasHelp = true;
            CurrentTag = tag;
            if (Pip.Instance.isActive == true)
                StartCoroutine(ShowPipIdea());
            else
            StartCoroutine(ShowIdea());
            Debug.Log("ENGINE= Enable help::" + tag);
        }
        else
        {
            Debug.LogError("ENGINE= Help item not finded::" + tag);
        }
    }

    /// <summary>
    /// Returns null for an unknown tag after logging the error.
    /// </summary>
    public HelpItem GetHelpItem(string tag)
    {
        HelpItem item = null;
        _helpItems.TryGetValue(tag, out item);
        if (item != null)
        {
            return item;
        }
        Debug.LogError("ENGINE= Help item not finded::" + tag);
        return null;
    }

    /// <summary>
    /// Plays Pip's "Idea" animation with two callbacks. One moves the camera back to the position
    /// saved here over 0.5 s, then sets Game mode and FreeView. The other enables the bubble,
    /// closes it after 7 s if still open, plays two sounds 0.3 s and 0.45 s later, and sets HasHelp
    /// at 0.45 s.
    /// </summary>
    private IEnumerator ShowPipIdea()
    {
        Debug.Log("ENGINE= Show pip idea");
        var prevCamPos = FollowingCamera.Instance.transform.position;
        FollowingCamera.Instance.CameraAct = CameraAction.Following;
        // Restores Pip's local offset, which ShowIdea may have moved to Pivot.
        Pip.Instance.IdeaBubble.transform.localPosition = _ideaBubblePipPos;
        Pip.Instance.PlayAnimation("Idea", Pip.Instance.Direction, null, () =>
        {
            FollowingCamera.Instance.transform.DOMove(prevCamPos, 0.5f).OnComplete(()=>
            {
                Globals.Instance.GameMode = Globals.GameModes.Game;
                FollowingCamera.Instance.CameraAct = CameraAction.FreeView;
            });
        },
        ()=>
        {
            Pip.Instance.IdeaBubble.Enabled = true;
            Delay.Instance.InvokeWithDelay(() =>
            {
                if (Pip.Instance.IdeaBubble.Enabled == true)
                    Pip.Instance.IdeaBubble.Disable();

            }, 7);


            SoundManager.Instance.PlaySoundWithDelay("44429__sampleuser__hurt2", 0.3f);
            SoundManager.Instance.PlaySoundWithDelay("268204__sampleartist__sampleartist-brightidea-sound-effect", 0.3f+0.15f);
            Delay.Instance.InvokeWithDelay(() =>
            {
                HasHelp = true;
            }, 0.3f+0.15f);
        });
        // All work happens immediately or in callbacks; the method is an iterator only so
        // StartCoroutine can run it.
        yield break;
    }

    /// <summary>
    /// Places the bubble at Pivot, unrotated and 100 units toward negative z. It enables the bubble
    /// only if the current item's object may show in the current mode, and Game mode always allows
    /// it. When the check fails nothing appears, but HasHelp keeps the true value set by
    /// EnableHelp.
    /// </summary>
    private IEnumerator ShowIdea()
    {
        if (Pivot != null)
        {
            Debug.Log("ENGINE= Show idea");
            Pip.Instance.IdeaBubble.transform.position = Pivot.position;
            Pip.Instance.IdeaBubble.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
            Pip.Instance.IdeaBubble.transform.Translate(0,0,-100);
            Pip.Instance.IdeaBubble.ShowInCutscene = true;
            var item = GetHelpItem(CurrentTag);
            var help = item.HelpObjectRef.GetComponent(typeof(IHelpObject)) as IHelpObject;

            if ((help.CanShowInCutscene == true && Globals.Instance.GameMode == Globals.GameModes.Cutscene) || (help.CanShowInActCutscene == true && Globals.Instance.GameMode == Globals.GameModes.ActionScene) || (Globals.Instance.GameMode == Globals.GameModes.Game))
            {
                Pip.Instance.IdeaBubble.Enable();
                // The 7 s auto-close fires only if the bubble is still enabled, so a bubble
                // already closed, for example by ShowHelp, is left alone.
                Delay.Instance.InvokeWithDelay(() =>
                {
                    if (Pip.Instance.IdeaBubble.Enabled == true)
                        Pip.Instance.IdeaBubble.Disable();

                }, 7);

                SoundManager.Instance.PlaySoundWithDelay("268204__sampleartist__sampleartist-brightidea-sound-effect", 0.3f+0.15f);
                Delay.Instance.InvokeWithDelay(() =>
                {
                    HasHelp = true;
                }, 0.3f+0.15f);
            }
        }
        else
        {
            Debug.Log("ENGINE= Can`t show help idea, pivot is NULL::" + CurrentTag);
        }
        yield break;
    }

    /// <summary>
    /// Waits EnableTime + 0.1 s, so an EnableTime of 5 acts after 5.1 s. Disabling the item during
    /// the wait cancels it.
    /// </summary>
    private IEnumerator Timer(HelpItem item)
    {

        Debug.Log("ENGINE= Start timer for help::" + tag);

        yield return new WaitForSeconds(item.EnableTime + 0.1f);
        var help = item.HelpObjectRef.GetComponent(typeof(IHelpObject)) as IHelpObject;

        if (item.Disabled == true)
        {
            Debug.Log("ENGINE= Help timer finished, but help object deactivated::" + item.HelpObjectRef.name);
            yield break;
        }

        // AutoShow waits frame by frame until a forbidden cutscene ends with Pip idle, or until a
        // forbidden action scene and any cutscene end. It then rechecks Disabled, because the item
        // may change during the wait, and shows the object directly.
        if (item.AutoShow == true)
        {
            if (help.CanShowInCutscene == false && Globals.Instance.GameMode == Globals.GameModes.Cutscene)
            {
                while (Globals.Instance.GameMode == Globals.GameModes.Cutscene ||
                       Pip.Instance.State != Pip.States.Idle)
                {
                    yield return new WaitForEndOfFrame();
                }
            }

            if (help.CanShowInActCutscene == false && Globals.Instance.GameMode == Globals.GameModes.ActionScene)
            {
                while (Globals.Instance.GameMode == Globals.GameModes.ActionScene ||
                       Globals.Instance.GameMode == Globals.GameModes.Cutscene)
                {
                    yield return new WaitForEndOfFrame();
                }
            }

            item.Waiting = false;
            if (item.Disabled == true)
            {
                yield break;
            }
            help.Show(null, Pivot.position);
        }
        else
        {
            // Only items not yet shown continue. In Game mode a busy Pip (queued commands or not
            // idle) just sets HasHelp; otherwise EnableHelp announces the item. Other modes
            // announce when the object permits that mode and otherwise set HasHelp. An
            // AlreadyShown item keeps Waiting true.
            if (item.AlreadyShown == false)
            {
                if (Globals.Instance.GameMode == Globals.GameModes.Game)
                {
                    item.Waiting = false;
                    if (Pip.Instance.CommandsCount != 0 || Pip.Instance.State != Pip.States.Idle)
                    {
                        if (item.Disabled == false)
                        {
                           HasHelp = true;
                        }
                        yield break;
                    }

                    if (item.Disabled == true)
                    {
                        yield break;
                    }
                    EnableHelp(item.Tag);
                }
                else
                {
                    if (Globals.Instance.GameMode == Globals.GameModes.ActionScene)
                    {
                        if (help.CanShowInActCutscene == true)
                        {
                            EnableHelp(item.Tag);
                            item.Waiting = false;
                        }
                        else
                        {
                            item.Waiting = false;
                            HasHelp = true;
                            yield break;
                        }
                    }
                    else
                    {
                        if (help.CanShowInCutscene == true)
                        {
                            item.Waiting = false;
                            if (item.Disabled == true)
                            {
                                yield break;
                            }
                            EnableHelp(item.Tag);
                        }
                        else
                        {
                            HasHelp = true;
                            item.Waiting = false;
                            if (item.Disabled == true)
                            {
                                yield break;
                            }
                        }
                    }
                }
            }
        }

    }

    /// <summary>
    /// Queues the current tag again if it has never been shown.
    /// </summary>
    public void Load()
    {
        var item = GetHelpItem(CurrentTag);
        if (item.AlreadyShown == false)
        {
            WaitForHelp(item.Tag);
        }

    }

   
}
