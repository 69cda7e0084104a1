/*
 * On start it shows the loading announcement, plays the main-menu music and scales the game logo
 * from 1.2 down to normal size over one second with an exponential ease-out.
 */
using UnityEngine;
using SimpleFramework;

public class LoadScreen : MonoBehaviour {
	
	//1.BGM
	public AudioClip BGMMainMenu;

	//2.Load animations
	public UIAnnounceLoading uiAnnounceLoading;

	//3.Logo
	public RectTransform logoGame;
    public RectTransform logoTalmerix;

	//4.Start
	private void Start()
	{
        StartCoroutine (uiAnnounceLoading.Show ());
		SoundEngine.Instance.PlayBGM (BGMMainMenu, 1.0f);

		//Scale anims
		logoGame.localScale = Vector3.one * 1.2f;

        LeanTween.scale(logoGame, Vector3.one, 1).setEase(LeanTweenType.easeOutExpo);
    
	}
}
