[System.Serializable]
public class SimpleFrameworkGameData{
	/// <summary>
	/// SystemInfo.deviceUniqueIdentifier of the device the save was made on.
	/// </summary>
	public string deviceID;
}

[System.Serializable]
public class SimpleFrameworkGameDataSettings{
}
