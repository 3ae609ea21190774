/*
 * Serializable group of hero scene references; animator hidden from the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class HeroTransforms {
	public Transform trHeroBody;
	public Transform trBoom;
	public GameObject goHead;
	[HideInInspector]
	public Animator animator;
}
