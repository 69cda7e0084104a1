/*
 * A scene singleton, found or else created on first access of Instance, that holds one serialized
 * settings object whose only field is maxBetIndex.
 */
using System;
using UnityEngine;

public class UIBetControls : MonoBehaviour
{
	[Serializable]
	public class BetControls
	{
		// The number of bet levels.
		public int maxBetIndex = 1;
	}

	static UIBetControls instance;
	public static UIBetControls Instance
	{
		get
		{
			if(instance == null) instance = FindObjectOfType<UIBetControls>();
			if(instance == null) instance = new GameObject("UIBetControls").AddComponent<UIBetControls>();
			return instance;
		}
	}

	public BetControls betcontrols = new BetControls();
}
