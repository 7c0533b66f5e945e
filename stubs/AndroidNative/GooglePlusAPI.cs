// Stand-in for Stan's Assets' GooglePlusAPI. No Google account is signed in here, so clearing the
// default account only logs.
using UnityEngine;

public class GooglePlusAPI : SA.Common.Pattern.Singleton<GooglePlusAPI>
{
    public void ClearDefaultAccount()
    {
        Debug.Log("GooglePlusAPI: clear default account (none signed in)");
    }
}
