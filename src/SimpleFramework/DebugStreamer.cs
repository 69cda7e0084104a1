using System.Collections.Generic;
using UnityEngine;

namespace SimpleFramework
{
	/// <summary>
	/// Keeps messages meant for the player or tester and logs each one.
	/// </summary>
	public static class DebugStreamer {
		public static List<string> messages=new List<string>();

		public static void AddMessage(string message, bool clearPrevious){
			if(clearPrevious)messages.Clear();
			messages.Add(message);
			Debug.Log(message);
		}
	}
}
