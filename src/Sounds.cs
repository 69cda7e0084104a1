/*
 * Holds the game's sound clips on one component, found in the scene or, when there is none,
 * created with every clip null; Instance gives access to it.
 */
using UnityEngine;

public class Sounds : MonoBehaviour
{
	static Sounds instance;
	public static Sounds Instance
	{
		get
		{
			if(instance == null) instance = FindObjectOfType<Sounds>();
			if(instance == null) instance = new GameObject("Sounds").AddComponent<Sounds>();
			return instance;
		}
	}

	public AudioClip unlocked;
	public AudioClip announceGeneralEvent;
	public AudioClip announceLevelUp;
	public AudioClip swordConfirm;
	public AudioClip enemyReveal;
	public AudioClip enemyDamage;
	public AudioClip whipAir2;
	public AudioClip enemyDieCardGet;
	public AudioClip enemyDieNoCard;
	public AudioClip cardBoost;
	public AudioClip cardBoostUpgrade;
}
