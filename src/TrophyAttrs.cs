/*
 * A serializable pair of a sprite and a text, so Unity can show and save it in the Inspector when
 * it is used as a field.
 */
using UnityEngine;
using System;

[Serializable]
public class TrophyAttrs {
	public Sprite sprite;
	public string text;
}
