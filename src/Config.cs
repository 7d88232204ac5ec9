/*
 * Serializable sound and music flags, seeded from SaveAndLoadData's static values when
 * constructed.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Config
{
	public bool sound;
	public bool music;
	public Config(){
		sound = SaveAndLoadData.soundValue;
		music = SaveAndLoadData.musicValue;
	}
}
