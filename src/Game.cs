using UnityEngine;
using SimpleFramework;

/// <summary>
/// Global base class that exposes core framework and systems in a simple manner
/// </summary>
public class Game : MonoBehaviour
{
	/// <summary>
	/// Lazily finds an existing GameController in the scene, creating one on a new GameObject only
	/// if none is found.
	/// </summary>
	public static GameController Controller 
	{
		get 
		{
			if (controller== null) {
				controller = FindObjectOfType(typeof(GameController)) as GameController; 
			}

			if (controller == null) {
				GameObject go = new GameObject("GameController");
				controller = go.AddComponent<GameController>();
			}
			
			return controller; 
		}
	}


	public static SimpleFramework.AppSettings appSettings;
	/// <summary>
	/// Static, so the value lasts across scene loads.
	/// </summary>
	public static bool isShuttingDown = false;

	private static GameController controller;
}
