/*
 * Keeps a list of sprite entries, set from outside, and finds one by id through a scene singleton
 * that is found or created on first access of Instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SpriteData
{
	public string id;
	/// <summary>
	/// The backdrop the sprite belongs to: "Day", "Night" or "Sunset".
	/// </summary>
	public string category;
	public Sprite sprite;
}

public class Sprites : MonoBehaviour
{
	static Sprites instance;
	public static Sprites Instance
	{
		get
		{
			if(instance == null) instance = FindObjectOfType<Sprites>();
			if(instance == null) instance = new GameObject("Sprites").AddComponent<Sprites>();
			return instance;
		}
	}

	public List<SpriteData> sprites = new List<SpriteData>();

	public SpriteData GetSprite(string id)
	{
		// Find gives the first entry whose id matches, or null when none does.
		return sprites.Find(item => item.id == id);
	}
}
