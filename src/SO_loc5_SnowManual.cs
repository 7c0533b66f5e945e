/*
 * Every half second, turns on the snow holders that Helpers.isNear puts within 30 of the camera's
 * x and turns the rest off.
 */
using UnityEngine;

public class SO_loc5_SnowManual : MonoBehaviour
{
    public Transform[] SnowHolders;
    float _timer;

	// Update is called once per frame
	void Update () 
    {
        _timer += Time.deltaTime;
        if (_timer < 0.5f)
        {
            return;
        }
        // Resetting to zero drops any overshoot past 0.5 s.
        _timer = 0f;

        for (int i = 0; i < SnowHolders.Length; i++)
        {
            if (Helpers.isNear(SnowHolders[i].position.x, FollowingCamera.Instance.transform.position.x, 30f))
            {
                SnowHolders[i].gameObject.SetActive(true);
            }
            else
            {
                SnowHolders[i].gameObject.SetActive(false);
            }
        }
	}
}
