/*
 * Runs the main menu's startup. Start shows a black fade, waits until Globals reports bundles
 * loaded and then atlases loaded, and loads Settings from Resources if none is set. It then counts
 * a progress bar up to 100, loading Google Play services at 50 when online and quitting at 75 if
 * the genuine check fails. After the save manager loads, the bar shrinks away, and its tween
 * completion calls EnableButtons, which shows and animates the menu buttons and then starts music
 * and animators.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MainMenuStart : MainMenuBase
{
    public GameObject ButtonNewGame;
    public GameObject ButtonContinue;
    public GameObject ButtonExit;
    public GameObject ButtonLoad;
    public GameObject ButtonCredits;
    public GameObject ButtonFB;
    public RectTransform BottomButtons;

    public tk2dSpriteAnimator[] Animators;

    public Transform ProgressBarHolder;
    public Image ProgressBar;
    public Text ProgressLabel;

    public AudioSource Music;

    public Image Fade;
    public GooglePlayButtonCtrl GPButtonCtrl;
    public GoogleSavesButton GoogleSaves;

    /// <summary>
    /// This value also sets the length of each button's scale-in tween.
    /// </summary>
    private float _progressHideTime = 0.7f;

    private IEnumerator Start()
    {
        Fade.gameObject.SetActive(true);
        Fade.color=Color.black;
        yield return new WaitForEndOfFrame();
        while (!Globals.Instance.BundlesLoaded)
        {
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForEndOfFrame();
        if (Depo.CurrentSettings == null)
        {
            Depo.CurrentSettings = Resources.Load<Settings>("Settings");
        }

        yield return new WaitForEndOfFrame();

        if (Depo.CurrentSettings != null)
        {
            // Each menu start copies the store type from the settings and resets Purchased to
            // false.
            Depo.StoreType = Depo.CurrentSettings.CurrentStoreType;
            Depo.Purchased = false;
            Debug.Log("Settings is OK");
        }
        else
        {
            Debug.Log("Settings is NULL");
        }
        // From here on, Unity's default logger drops Debug.Log output.
        Debug.logger.logEnabled = false;
        CheckVersion();
        Application.backgroundLoadingPriority = ThreadPriority.Low;
        DOTween.Init();
        float progress = 0f;
        Debug.Log("ENGINE= Start main menu");
        yield return new WaitForEndOfFrame();

        while (!Globals.Instance.AtlasesLoaded)
        {
            yield return new WaitForEndOfFrame();
        }
        Fade.gameObject.SetActive(false);
        Fade.color=new Color(0,0,0,0);
        // progress runs from 0 to 100 inclusive: 101 steps of at least 0.0175 s each, about 1.77 s
        // or more. The label shows the whole percent before each increment.
        while (progress <= 100)
        {
            ProgressLabel.text = ((int)progress).ToString() + " %";
            ProgressBar.fillAmount = progress / 100f;
            yield return new WaitForSeconds(0.0175f);
            progress++;
            Debug.Log("ENGINE= load main menu::" + progress);
            // The checks run after the increment, so services load when progress becomes 50, while
            // the label still reads 49 %.
            if (Mathf.FloorToInt(progress) == 50 && Application.internetReachability != NetworkReachability.NotReachable)
            {
                yield return LoadServices();
            }
            // genuineCheckAvailable guards platforms where Application.genuine cannot be
            // evaluated.
            if (Mathf.FloorToInt(progress) == 75 && Application.genuineCheckAvailable && !Application.genuine)
            {
                Debug.Log("Application altered");
                Application.Quit();
                yield break;
            }
        }
        Debug.Log("ENGINE= SaveManager WaitForLoad");
        // Yielding the returned enumerator holds Start until the save manager has loaded, which
        // LoadGlobal relies on.
        yield return SaveManager.Instance.WaitForLoad();
        Debug.Log("ENGINE= SaveManager LoadGlobal");
        SaveManager.Instance.LoadGlobal();
        Cursor.visible = true;

        Debug.Log("ENGINE= Hide progress bar");

        ProgressBarHolder.DOScale(Vector3.zero, _progressHideTime).SetEase(Ease.InBack).OnComplete(
            () =>
            {
                Debug.Log("Enable buttons");
                EnableButtons();
            }
        );

        // When the loaded level index is 0, an existing SoundManager is reset and its object
        // destroyed.
        if (Application.loadedLevel == 0 && SoundManager.Instance!=null)
        {
            SoundManager.Instance.ResetSoundManager();
            Destroy(SoundManager.Instance.gameObject);
        }
        Globals.Instance.AnalyticsEvent(AnalyticsEvents.EVENT_GAME_START, new Dictionary<string, object>()
        {
            {"Platform", CurrentPlatform()}
        });
        Debug.Log("ENGINE= START FINISH");
    }

    /// <summary>
    /// Gives common player platforms short names for the analytics event; any other platform falls
    /// back to the enum's name.
    /// </summary>
    private string CurrentPlatform()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
            {
                return "Android";
            }
            case RuntimePlatform.IPhonePlayer:
            {
                return "iOS";
            }
            case RuntimePlatform.OSXPlayer:
            {
                return "OSX";
            }
            case RuntimePlatform.WindowsPlayer:
            {
                return "Windows";
            }
            case RuntimePlatform.LinuxPlayer:
            {
                return "Linux";
            }
            default:
            {
                return Application.platform.ToString();
            }
        }
    }

    private IEnumerator LoadServices()
    {
        Debug.Log("ENGINE= Start loading services");
        yield return GooglePlayServicesLoad();
        yield break;
    }

    private IEnumerator MacResolutionFix()
    {
        yield break;
    }

    private IEnumerator GooglePlayServicesLoad()
    {
        Debug.Log("Start loading google play services");
        Instantiate(Resources.Load<GooglePlayKarma>("Prefabs/Misc/GooglePlayKarma"));
        yield return new WaitForEndOfFrame();
        // Each pass waits one second but subtracts only Time.deltaTime, the last frame's duration.
        // At about 0.0167 s per frame, the budget of 5 lasts roughly 300 passes.
        float waitTimer = 5f;
        while (GooglePlayConnection.State==GPConnectionState.STATE_CONNECTING)
        {
            yield return new WaitForSeconds(1f);
            waitTimer -= Time.deltaTime;
            if(waitTimer<0) {
                yield break;
            }
            Debug.Log("Wait google play connecting::" + Time.realtimeSinceStartup);
        }
        Debug.Log("Wait google play connecting 2");
        // Connected, disconnected or still connecting all end the coroutine here; any other state
        // reaches the final log.
        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED || 
            GooglePlayConnection.State == GPConnectionState.STATE_DISCONNECTED || GooglePlayConnection.State == GPConnectionState.STATE_CONNECTING) {
            Debug.Log("Wait google play connecting 3");
            yield break;
        }
        Debug.Log("Wait google play connecting 4");
    }

    [ContextMenu("Test")]
    private void EnableButtons()
    {
        Debug.Log("ENGINE= Enable buttons");
        List<GameObject> list = new List<GameObject>();
        ButtonExit.transform.localScale=Vector3.zero;
        ButtonNewGame.transform.localScale = Vector3.zero;
        ButtonLoad.transform.localScale = Vector3.zero;
        ButtonContinue.transform.localScale=Vector3.zero;
        ButtonCredits.transform.localScale = Vector3.zero;
        ButtonFB.transform.localScale=Vector3.zero;

        // With a save and no finish mark, Continue and Load are shown. Otherwise New Game is
        // shown, plus Load if the finish mark exists; without the mark, the bottom row moves to x
        // = -60.
        if (SaveManager.Instance.HasSave && !PlayerPrefs.HasKey(Depo.FinishGameMark))
        {
            ButtonContinue.SetActive(true);
            list.Add(ButtonContinue);
            ButtonLoad.SetActive(true);
            list.Add(ButtonLoad);
        }
        else
        {
            ButtonNewGame.SetActive(true);
            list.Add(ButtonNewGame);
            if (PlayerPrefs.HasKey(Depo.FinishGameMark))
            {
                ButtonLoad.SetActive(true);
                list.Add(ButtonLoad);
            }
            else
            {
                BottomButtons.anchoredPosition = new Vector2(-60,0);
            }
        }
        ButtonCredits.SetActive(true);
        list.Add(ButtonCredits);
        ButtonFB.SetActive(true);
        list.Add(ButtonFB);
        ButtonExit.SetActive(true);
        list.Add(ButtonExit);
        // When every button has scaled in, the music starts at volume 0 and fades to 1 over 3 s.
        // Each animator plays after its own random delay of 0 to 1.5 s.
        var s = DOTween.Sequence().OnComplete(
            () =>
            {
                Music.Play();
                Music.volume = 0;
                Music.DOFade(1, 3);

                foreach (var anim in Animators)
                {
                    Delay.Instance.InvokeWithDelay(() => { anim.Play(); }, UnityEngine.Random.Range(0f, 1.5f));
                }
            }
        );
        // After a 0.5 s pause the buttons scale up one after another in list order. Five buttons
        // take 0.5 + 5 × 0.7 = 4 s, and four take 3.3 s.
        s.AppendInterval(0.5f);

        for (var i = 0; i < list.Count; i++)
        {
            s.Append(list[i].transform.DOScale(Vector3.one, _progressHideTime).SetEase(Ease.OutBack));
        }
        s.Play();
        GPButtonCtrl.Activate();
        GoogleSaves.Activate();
        Debug.Log("ENGINE= Buttons enabled");
    }

    private void CheckVersion()
    {
        // The stored Version defaults to 1 when absent; any mismatch with Depo.Version overwrites
        // it.
        if (PlayerPrefs.GetInt("Version", 1) != Depo.Version)
        {
            PlayerPrefs.SetInt("Version",Depo.Version);
        }
    }
}
