/*
 * Copies one sprite's scale onto another each frame, after Update.
 */
using UnityEngine;

public class CopySpriteScale : MonoBehaviour {

	public tk2dSprite SrcSprite;
	public tk2dSprite DestSprite;

	void LateUpdate() {
		DestSprite.scale = SrcSprite.scale;
	}
}
