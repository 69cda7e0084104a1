/*
 * Turns on the forest backdrop that matches a character's sprite category. All four backdrops are
 * hidden first, then the category picks at most one to show.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SmartLocalization;

public class BackgroundView : MonoBehaviour
{
	public GameObject bgCastle;

	public GameObject bgForest;

	public GameObject bgForestNight;

	public GameObject bgForestSunset;

	public EnvSuperSpin freespin;

	public EnvSuperSpin superspin;

	public void SetEnemyBackground(string characterID)
	{
		// If the category is anything other than Day, Night or Sunset, every backdrop stays
		// hidden, including the castle.
		bgCastle.SetActive (false);
		bgForest.SetActive (false);
		bgForestNight.SetActive (false);
		bgForestSunset.SetActive (false);
		SpriteData spriteData = Sprites.Instance.GetSprite (characterID);

		switch (spriteData.category) {
		case "Day":
			bgForest.SetActive (true);
			break;
		case "Night":
			bgForestNight.SetActive (true);
			break;
		case "Sunset":
			bgForestSunset.SetActive (true);
			break;
		}
	}
}
