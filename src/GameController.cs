/*
 * Scene-wide game controller that is found or created on first access, keeps the localization
 * manager alive across scene loads, reports the supported system language and restarts the current
 * scene. It also offers a generic find-or-add lookup for other components.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleFramework;
using SmartLocalization;
using UnityEngine.SceneManagement;

/// <summary>
/// Main controller for a game, handles meta aspects such as player data / settings / stats access, IAP etc
/// </summary>
public class GameController : SimpleFrameworkGameController {

	/// <summary>
	/// Static accessor for this instance
	/// </summary>
	public static GameController Instance {
		get {
			// The lookup runs only while the cached field is empty, so after the first call the
			// same instance is returned without searching the scene.
			if(GameController.instance == null){
				GameController.instance = FindObjectOfType(typeof(GameController)) as GameController;
				
				if(GameController.instance == null){
					GameObject go = new GameObject("GameController");
					GameController.instance = go.AddComponent<GameController>();
				}
			}
			return GameController.instance;
		}
	}

	public override IEnumerator OnGameDataAccessAvailable ()
	{
		base.OnGameDataAccessAvailable ();
		
		// Marks the language manager to survive scene changes, so a reload through Restart keeps
		// the loaded language.
		DontDestroyOnLoad(LanguageManager.Instance);
		
		yield return null;
	}
	
	public override void OnPause()
	{	
		
	}
	
	public override void OnUnPause()
	{
		
	}

	public string SupportedSystemLanguage()
	{
		var supportedSystemLanguage = LanguageManager.Instance.GetSupportedSystemLanguage();
		if(supportedSystemLanguage != null){
			return supportedSystemLanguage.languageCode;
		}
		// "en" is returned when the system language has no match among the supported languages.
		return "en";
	}
	
	public IEnumerator Restart(float delay=0)
	{
		// A delay of 0 still yields, so the reload happens on a later frame.
		yield return new WaitForSeconds(delay);
		// Reloads by the active scene's name, which starts that scene over from its initial state.
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);

		yield return null;
	}
	
	public void ReportHighscore()
	{
	}
	
	public T GetAsInstance<T>() where T : Component
	{
		// Any matching component in the scene is reused; only when none exists is a new one added
		// to this controller's GameObject.
		T component = FindObjectOfType (typeof(T)) as T;
		if(component == null){
			return gameObject.AddComponent(typeof(T)) as T; 
		}
		return component;
	}
	
	private static GameController instance;
}
