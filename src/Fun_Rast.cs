/*
 * Steps a tap-driven growth animation through clips Rast1 to Rast7, each with its own sound (Rast4
 * has none), ignoring taps while a clip plays.
 */
using UnityEngine;

public class Fun_Rast : MonoBehaviour
{
	public tk2dSpriteAnimator AnimatorRast;

	private int _state = 1;

	public void Tap()
	{
		if (!AnimatorRast.Playing)
		{
			AnimatorRast.Play("Rast" + _state);
			switch(_state)
			{
				case 1:
					SoundManager.Instance.PlaySound("incr");
					SoundManager.Instance.PlaySoundWithDelay("89532__cgeffex__slow-whoop-bubble-pop1", 0.6f);
					break;
				case 2:
					SoundManager.Instance.PlaySound("rattle1");
					break;
				case 3:
					SoundManager.Instance.PlaySound("211631__inco9__cartoon-growing");
					break;
				case 4:
					break;
				case 5:
					SoundManager.Instance.PlaySound("rattle1");
					break;
				case 6:
					SoundManager.Instance.PlaySound("rattle");
					break;
				case 7:
					SoundManager.Instance.PlaySound("incr");
					break;
			}
			_state++;
			// After clip 7 the state wraps to 1, so the eighth tap replays Rast1.
			if (_state > 7)
			{
				_state = 1;
			}
		}
	}
}
