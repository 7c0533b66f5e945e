/*
 * Tracks which abilities are unlocked, active or hidden, and animates their icons with DOTween.
 * Every array is indexed by the Abilities enum value, so AbilityGray and AbilityColor must list
 * icons in enum order. EnableAbility and DisableAbility change the unlocked state, UseAbility
 * fades the coloured overlay, and the Hide/Show methods shrink or restore icons without changing
 * what is unlocked. While an ability is hidden, UseAbility ignores it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AbilityManager : MonoBehaviour
{
    public static AbilityManager Instance;
    public Image[] AbilityGray;
    public Image[] AbilityColor;
    public bool[] AbilitiesList, AbilitiesInUse;

    private int _abilitiesCount;
    private bool[] _hidedAbilities;

    private void Awake()
    {
        Instance = this;
        // Sizing from the enum name count gives one slot per ability, so Astral is 0 and Mashroom
        // is 1.
        _abilitiesCount = System.Enum.GetNames(typeof(Abilities)).Length; 
        AbilitiesList = new bool[_abilitiesCount];
        AbilitiesInUse = new bool[_abilitiesCount];
        _hidedAbilities = new bool[_abilitiesCount];
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    [ContextMenu("Test")]
    public void Test()
    {
        EnableAbility(Abilities.Astral);
        EnableAbility(Abilities.Mashroom);
    }

    public void EnableAbility(Abilities ability)
    {
        AbilitiesList[(int)ability] = true;

        AbilityGray[(int)ability].gameObject.SetActive(true);
        AbilityGray[(int)ability].transform.localScale = Vector3.zero;
        // The button stays non-interactable until the elastic grow finishes, so clicks during the
        // 1.5 s pop-in do nothing.
        AbilityGray[(int)ability].transform.DOScale(1f, 1.5f).SetEase(Ease.OutElastic).OnComplete(() =>
        {
            AbilityGray[(int)ability].GetComponent<Button>().interactable = true;
        });

        // Clearing the hidden flag here lets ShowHidenAbilities and ShowHidenAbility reuse this
        // method to restore icons.
        _hidedAbilities[(int)ability] = false;
    }

    public void DisableAbility(Abilities ability)
    {
        AbilitiesList[(int)ability] = false;
        // Input is cut off at once, and the object is deactivated only after the shrink tween
        // ends.
        AbilityGray[(int)ability].GetComponent<Button>().interactable = false;
        AbilityGray[(int)ability].transform.DOScale(0f, 1.5f).SetEase(Ease.InBack).OnComplete(() =>
        {
            AbilityGray[(int)ability].gameObject.SetActive(false);
        });
    }

    public void UseAbility(Abilities ability, bool isUse)
    {
        // The change is applied only if the ability is unlocked, actually changes state and is not
        // hidden, so repeated calls with the same value are ignored.
        if (AbilitiesList[(int)ability] && AbilitiesInUse[(int)ability] != isUse && !_hidedAbilities[(int)ability])
        {
            AbilitiesInUse[(int)ability] = isUse;
            if (isUse)
            {
                AbilityColor[(int)ability].DOColor(Color.white, .5f);
            }
            else
            {
                // Fading alpha to zero leaves the gray icon visible underneath.
                AbilityColor[(int)ability].DOColor(new Color(1f, 1f, 1f, 0f), .5f);
            }
        }
    }

    public bool isAbilityInUse(Abilities ability)
    {
        return AbilitiesInUse[(int)ability];
    }

    public bool isAbilityEnabled(Abilities ability)
    {
        return AbilitiesList[(int)ability];
    }

    public void HideAbilities()
    {
        Debug.Log("ENGINE= Hide Abilities");

        for (int i = 0; i < AbilitiesList.Length; i++)
        {
            if (AbilityGray[i] == null)
                continue;

            // Only the scale shrinks, and the object stays active, so the hidden flag is what
            // blocks use.
            AbilityGray[i].transform.DOScale(Vector3.zero, .5f).SetEase(Ease.InBack);
            _hidedAbilities[i] = true;
        }
    }

    public void ShowHidenAbilities()
    {
        Debug.Log("ENGINE= Show Hiden Abilities");

        for (int i = 0; i < AbilitiesList.Length; i++)
        {
            if (AbilitiesList[i])
                EnableAbility((Abilities)i);
        }
    }

    public void ShowHidenAbility(Abilities ability)
    {
        if (AbilitiesList[(int)ability])
            EnableAbility((Abilities)ability);
    }

    public void HideAbility(Abilities ability)
    {
        if (AbilitiesList[(int)ability])
        {
            AbilityGray[(int)ability].transform.DOScale(Vector3.zero, .5f).SetEase(Ease.InBack);
            _hidedAbilities[(int)ability] = true;
        }
    }

    public bool isHiden(Abilities ability)
    {
        return _hidedAbilities[(int)ability];
    }

    public void UseAstral()
    {
        if (isHiden(Abilities.Astral))
            return;

        Debug.Log("Use astral");

        // The controller flag is flipped first, and the icon overlay follows the new value.
        if (AstralController.Instance.EnableAstral == false)
        {
            AstralController.Instance.EnableAstral = true;
            UseAbility(Abilities.Astral, true);
        }
        else
        {
            AstralController.Instance.EnableAstral = false;
            UseAbility(Abilities.Astral, false);
        }
    }

    public void UseMashroom()
    {}

    public enum Abilities
    { 
        Astral,
        Mashroom
    }
}
