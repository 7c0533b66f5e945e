/*
 * Drives ambient creatures while the astral view is open. OnAstralOpen, once the portal scene
 * state is set, places flyers at random x and picks either the rocket with the orbiting group or
 * the arrow, by the ruchka state. It then starts a movement loop and a random jump loop.
 * OnAstralClose disables everything and clears _enabled, which ends both loops.
 */
using UnityEngine;
using System.Collections;

public class SO_loc3_AstralCreatures : MonoBehaviour {

	public Transform AroundEyeHolder;
    public MultiObjectGroup AroundEyeGroup;


    public MultiObjectAnimation[] FlyCreatures;
	public MultiObjectAnimation[] JumpCreatures;


	public MultiObjectAnimation ArrowCreature;
	public MultiObjectAnimation RoketCreature;
	public float FlySpeed;
	public float ArrowSpeed;
	public float SpeedAroundEye = 1f;

    private bool _loaded;

    IEnumerator Start () 
	{
        yield return Globals.Instance.WaitForLoad();
        // Subscribed after load, removed in OnDisable; re-enabling the object subscribes again in
        // OnEnable.
        AstralController.OnAstralOpen += OnAstralOpen;
		AstralController.OnAstralClose += OnAstralClose;
		_loaded = true;
		Debug.Log("LOCAL=SO_loc3_AstralCreatures enable");
	}

	void OnEnable ()
	{
		// On first enable this runs before Start has subscribed, so it skips, and Start subscribes
		// once loading completes.
		if (!_loaded)
			return;
		AstralController.OnAstralOpen += OnAstralOpen;
		AstralController.OnAstralClose += OnAstralClose;
	}

	void OnDisable () 
	{
		AstralController.OnAstralOpen -= OnAstralOpen;
		AstralController.OnAstralClose -= OnAstralClose;
		Debug.Log("LOCAL=SO_loc3_AstralCreatures disable");
	}

	IEnumerator AstralCreaturesUpdate()
	{
		while (_enabled) 
		{
			// Each frame, the eye holder turns SpeedAroundEye degrees per second, and the flyers
			// and the arrow move along their x, wrapping from beyond 20 back to -20.
			yield return new WaitForEndOfFrame();
			AroundEyeHolder.Rotate(0f,0f,SpeedAroundEye * Time.deltaTime);
			for (int i = 0; i < FlyCreatures.Length; i++) 
			{
				FlyCreatures[i].transform.Translate(Time.deltaTime*FlySpeed,0f, 0f);
				if (FlyCreatures [i].transform.position.x > 20f) 
				{
					Helpers.MoveToX (FlyCreatures [i].transform, -20f);
				}
			}
			ArrowCreature.transform.Translate(Time.deltaTime*ArrowSpeed,0f, 0f);
			if (ArrowCreature.transform.position.x > 20f) 
			{
				Helpers.MoveToX (ArrowCreature.transform, -20f);
			}
		}
	}

    private bool _enabled;

	void OnAstralOpen()
	{
		Debug.Log("LOCAL=AC loc3 enable");
		if (!SceneEventsManager.Instance.GetState ("portal"))
			return;

		for (int i = 0; i < FlyCreatures.Length; i++) 
		{
			// Integer Random.Range excludes the max, so x is a whole number from -19 to 18.
			Helpers.MoveToX (FlyCreatures [i].transform, UnityEngine.Random.Range(-19,19));
			FlyCreatures [i].Play ("sprite");
		}
        if (SceneEventsManager.Instance.GetState("ruchka"))
        {
            RoketCreature.Play("sprite");
            AroundEyeGroup.Play("sprite");
            ArrowCreature.Disable(true, true, true);

        }
        else
        {
            RoketCreature.Disable(true, true, true);
            ArrowCreature.Play("sprite");

        }
        _enabled = true;
        StartCoroutine (StartJumpAC ());
        StartCoroutine (AstralCreaturesUpdate());
	}
	void OnAstralClose()
	{
		Debug.Log("LOCAL= AC loc3 disable");
		for (int i = 0; i < FlyCreatures.Length; i++) 
		{
			FlyCreatures [i].Disable(true, true, true);
		}
		for (int i = 0; i < JumpCreatures.Length; i++) 
		{
			JumpCreatures [i].Disable(true, true, true);
		}
		ArrowCreature.Disable(true, true, true);
		RoketCreature.Disable(true, true, true);
        AroundEyeGroup.Stop();
        StopJumpAC ();
		_enabled = false;
	}


	/// <summary>
	/// Every 0.25 to 1 seconds, picks a random jump creature: a busy one is skipped, otherwise it
	/// plays st1 or st2 and is disabled when done. _enabled is rechecked after the wait because the
	/// view may have closed in the meantime.
	/// </summary>
	IEnumerator StartJumpAC()
	{
		Debug.Log ("LOCAL= Update jump creature 1"+_enabled);
		while (_enabled) 
		{
			Debug.Log ("LOCAL= Update jump creature 2");
			yield return new WaitForSeconds (UnityEngine.Random.Range (.25f, 1f));
			int id = UnityEngine.Random.Range (0, JumpCreatures.Length);
			if (!_enabled)
				yield break;
			if (JumpCreatures [id].GetActiveAnimation () != null)
				continue;
			yield return JumpCreatures [id].Play ("st" + (UnityEngine.Random.Range(0,2)+1).ToString(),
				() => { JumpCreatures[id].Disable(true, true, true);});
		}
	}
	void StopJumpAC()
	{
		for (int i = 0; i < JumpCreatures.Length; i++) 
		{
			JumpCreatures [i].Stop ();
			JumpCreatures [i].Disable(true, true, true);
		}
	}
}
