/*
 * Holds a toast's text and an optional sprite, which is null when none is given.
 */
using UnityEngine;

public class ToastMsg 
{
	public string msg;
	public Sprite sprite_toast;

	public ToastMsg(string sMsg, Sprite sprSprite_toast = null)
	{
		msg = sMsg;
		sprite_toast = sprSprite_toast;
	}
}
