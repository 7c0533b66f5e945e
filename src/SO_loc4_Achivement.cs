/*
 * After load, once a second, shows the astral guy's click area only while astral mode is on, Pip
 * is within Distance and the guy's current animation is playing. If Pip is in range but the guy is
 * not animating, the area is hidden and the check stops for good. AddAchivement hides the area and
 * plays "trans". When that ends, it flies the guy up by FlyHeight, disables him and grants the
 * achievement.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class SO_loc4_Achivement : MonoBehaviour 
{
	public MultiObjectAnimation AstralGuy;
	public ClickArea AstralGuyCA;
	public float Distance;
	public AchivementsManager.AchivementTypes AchivementType;
	public float FlyHeight = 25f;

	IEnumerator Start()
    {
        yield return Globals.Instance.WaitForLoad();

        while(true)
		{
			yield return new WaitForSeconds(1f);

			// Distance is measured on the XY plane only.
			if(AstralController.Instance.EnableAstral && Vector2.Distance(Pip.Instance.transform.position.GetXY(), AstralGuy.transform.position.GetXY()) < Distance)
			{
				if(AstralGuy.CurrentAnimation != null && AstralGuy.CurrentAnimation.Playing)
				{
					AstralGuyCA.gameObject.SetActive(true);
				}
				else
				{
					AstralGuyCA.gameObject.SetActive(false);
					yield break;
				}
			}
			else
			{
				AstralGuyCA.gameObject.SetActive(false);
			}
		} 
	}

	public void AddAchivement()
	{
		AstralGuyCA.gameObject.SetActive(false);
		AstralGuy.Play("trans",
		  () => {
			AstralGuy.Play("idle2");
			AstralGuy.transform.DOLocalMoveY(FlyHeight, 1f).OnComplete(
			  () =>{AstralGuy.Disable(true, true, true);});
			// The achievement is granted when "trans" ends, not when the fly tween finishes.
			AchivementsManager.Instance.AddAchivement(AchivementType);
		}
		);
	}
}
