/*
 * Serializable per-AudioSource state: pause flag, time, saved original volume, sound type, fade
 * type and fade timing.
 */
using System;
using UnityEngine;

[Serializable]
public class SoundSource
{
  public AudioSource audio;
  public bool bPause;
  public float time;
	[HideInInspector]
	public float orignVolum;

  public eSoundType type;

	public eFadeType fadeType;

  public float fadeTime = 0.0f;
  public float CurrentFadeTime { get; set; }
}
