/*
 * Toggles a local use flag on each click and forwards the new state to AbilityManager.
 */
using UnityEngine;

public class AbilityIcon : MonoBehaviour
{
    public AbilityManager.Abilities Ability;

    private bool _isUse;

    public void UseAbility()
    {
        _isUse = _isUse ? false : true;
        AbilityManager.Instance.UseAbility(Ability, _isUse);
        Debug.Log("Use ability: " + Ability);
    }
}
