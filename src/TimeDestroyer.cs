/*
 * Counts time since the component started updating, and after LifeTime seconds either deactivates
 * or destroys its GameObject.
 */
using UnityEngine;

public class TimeDestroyer : MonoBehaviour
{
    public float LifeTime;
    public bool Deactivate;

    private float _timer;
	
	// Update is called once per frame
	void Update ()
    {
        // The timer is never reset, so a deactivated object ends again on its first frame once it
        // is re-enabled.
        _timer += Time.deltaTime;
        if (_timer > LifeTime)
        {
            if (Deactivate)
                gameObject.SetActive(false);
            else
                Destroy(gameObject);
        }
    }
}
