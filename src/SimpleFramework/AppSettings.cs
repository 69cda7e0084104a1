using UnityEngine;

namespace SimpleFramework
{
	public class AppSettings : ScriptableObject {
		/// <summary>
		/// The app's id in the platform's store, used by OpenAppInDeviceStore.
		/// </summary>
		public string platformAppID;
	}
}
