/*
 * Holds two public Sprite arrays for backgrounds.
 */
using UnityEngine;

public class SpritesBG {


	public Sprite[] ar_bg1;
	public Sprite[] ar_bg2;

	public SpritesBG(int iSize) {
	}

}
